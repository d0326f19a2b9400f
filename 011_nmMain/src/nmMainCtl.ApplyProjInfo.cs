/*
 * Applies a deserialized project object to the main control: it checks and upgrades the object,
 * installs it as the current project, then refreshes the UI. ApplyProjInfo runs a long chain of
 * compatibility steps, most keyed on InternalVersion, which normalise file parameters, tasks,
 * parametric studies, connection and process settings, protocols and stored files on disk. The
 * local flag bRes gates most steps: once a check or a failing step clears it, the later gated
 * steps are skipped and the method returns false. Project notifications stay frozen from just
 * after the null check until the finally block, so the many property writes raise no change
 * events. At the end the dirty state is set from whether the project was imported and from the
 * Pareto list load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Runtime;
using System.Windows.Forms;

using nmMUI;
using nmShared;
using nmSharedConst;
using nmShared2;
using nmWinControls;
using nmCore;
using nmProjInfo;
using nmProjSettings;
using nmTaskSetting;

namespace nmMain
{
    public partial class nmMainCtl : System.Windows.Forms.UserControl
    {
		// =========================================
		// *** Низкоуровневые методы ***
        private bool ApplyProjInfo(nmProjInfoCls projInfo, bool bIsImport, bool restore, string sFileName = null)
        {
            // A null project returns false before notifications are frozen, so the finally block
            // that unfreezes them is never entered on this path.
            if (projInfo == null)
                return false;

            // Notifications stay frozen for the whole apply; the finally block at the end
            // unfreezes them on every later exit, including the early returns inside the try.
            nmProjInfoCls.FreezeNotifyEvents(true);
            try
            {
                //проверка версии lproj/opmx файла
                if ((nmVersionConst.IosoProjInternalVersion < projInfo.CompatiblePreviousVersion)
                    && (System.Windows.Forms.DialogResult.OK != nmMessageBox.ShowWarningOkCancel(this, nmMUISupport.nmMainCtlLoadProjectOutdatedText, nmMUISupport.nmMainCtlLoadProjectOutdatedCaption, MessageBoxDefaultButton.Button2)))
                {
                    // The project's CompatiblePreviousVersion is newer than this build's internal
                    // version and the user did not press OK; Cancel is the default button, so
                    // pressing Enter also aborts here.
                    return false;
                }

                // A missing current point, or one whose source type is Undefined, is replaced with
                // the project's generated default point, so later code can rely on CurrentPoint
                // being set.
                if ((null == projInfo.CurrentPoint) ||
                    (nmProjInfo.iosoProjectDataPoint.SrcTypes.Undefined == projInfo.CurrentPoint.SrcType))
                {
                    projInfo.CurrentPoint = projInfo.GenerateDefaultDataPoint();
                }

                // Files with InternalVersion below 40 hold the password in a form that is not yet
                // hashed; it is passed through lornetroCrypto.Hash here, and newer files are left
                // as they are.
                if (40 > projInfo.InternalVersion) /* valid for previous versions */
                {
                    if (null != projInfo.Password)
                    {
                        // A null password stays null; only a set password is hashed.
                        projInfo.Password = lornetroCrypto.Hash(projInfo.Password);
                    }
                }

                // Gates nearly every later step; the final return value is this flag after the
                // patch methods and the Pareto list load have had a chance to clear it.
                bool bRes = true;
                // Overwritten with bIsImport once loading is done; after that only
                // LoadParetoDynamicLists can still change it through its ref argument.
                bool bDirty = false;

                //только при загрузке проекта из файла
                string FileNameForOpen = sFileName;
                // Computed from the original file name before sFileName may be rewritten below, so
                // it stays true for an opened opmx file even after its path is changed to the
                // native extension.
                bool isOpmx = nmProjInfoCls.IsProjFileOpmx(FileNameForOpen);
                // A project date of zero ticks means no date was stored; the project then takes
                // the file's last write time.
                if (!String.IsNullOrEmpty(FileNameForOpen) && File.Exists(FileNameForOpen)) //File.Exists нужен из-за nmDetailEvalCtl.GetProblem
                    if (projInfo.Date.Ticks == new DateTime(0).Ticks)
                    {
                        FileInfo fi = new FileInfo(FileNameForOpen);
                        projInfo.Date = fi.LastWriteTime;
                    }

                // A project with no mode defaults to NM; the access-rights check further down may
                // still replace it.
                if (projInfo.Mode == nmProjectMode.None)
                    projInfo.Mode = nmProjectMode.NM;

                // Transfer files are refreshed, the shared static connection status is reset and
                // connections are merged before any per-model processing reads them.
                projInfo.Models.UpdateTransferFiles();
                nmProjInfoCls.ConnectionStatus = nmProjInfoCls.ConnectionStatusTypes.None;
                projInfo.CheckAndMergeConnectionsIfNeed();

                if (bRes)
                {
                    // In Parallel user access mode a project with External (manual) data exchange
                    // is refused: the user is told, the local reference is cleared and bRes is set
                    // to false.
                    if (nmProjectModeUserAccess.Parallel == RegInfo.RegInfo.ProjectModeUserAccess)
                        if (projInfo != null && nmProjDataExchangeType.External == projInfo.Type)
                        {
                            nmMessageBox.Show(this, "Попытка загрузить проект с ручным обменом данными.\r\n" +
                                "Ручной обмен данными не поддерживается в режиме \"Параллель\".\r\n" +
                                "Откройте или создайте проект с автоматическим обменом данными или перейдите в режим \"IOSO NM\".", "Отказ в загрузке проекта", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Stop);
                            projInfo = null;
                            bRes = false;
                        }
                }

                if (bRes)
                {
                    try /* проверки на проекте для совместимости с версией */
                    {
                        // An empty or null separator on any input or output file parameter is
                        // replaced with the default separator, so later parsing never sees a
                        // missing separator.
                        foreach (nmModelInfo lMdl in projInfo.Models)
                        {
                            foreach (nmDataFileInfo lFl in lMdl.InFiles)
                            {
                                foreach (nmFileParamInfo nfp in lFl.Params)
                                {
                                    if (null == nfp.Separator || 0 == nfp.Separator.Length)
                                        nfp.Separator = nmSeparatorConst.csSeparatorDefault;
                                }
                            }
                            // Same separator default for output file parameters.
                            foreach (nmDataFileInfo lFl in lMdl.OutFiles)
                            {
                                foreach (nmFileParamInfo nfp in lFl.Params)
                                {
                                    if (null == nfp.Separator || 0 == nfp.Separator.Length)
                                        nfp.Separator = nmSeparatorConst.csSeparatorDefault;
                                }
                            }
                        }
                        // преобразуем описания в формат файлов данных 
                        //     в словарь и временную таблицу всех параметров
                        projInfo.TmpProjInfo = new nmTmpProjInfo();

                        // Only for the exchange type tested here, and only for models that are
                        // neither CAPI models nor connection-API models, are the data files read
                        // and their parameter names parsed into the fresh TmpProjInfo created just
                        // above.
                        if (projInfo.Type == nmProjDataExchangeType.IOSO)
                            foreach (nmModelInfo lMdl in projInfo.Models)
                            {
                                // CAPI and connection-API models have no data files to parse, so
                                // they are skipped.
                                if (!iosoCAPIModelLibrary.IsCAPIModel(lMdl.ModelTypeGuid)
                                    && lMdl.ModelTypeGuid != nmModelTypeGuides.ConnectionAPIModel)
                                {
                                    foreach (nmDataFileInfo lFl in lMdl.InFiles)
                                    {
                                        // для файлов OnDemand ничего не делаем
                                        if (nmDataFileFormat.OnDemand != lFl.FileFormat)
                                        {
                                            // загружаем файл в строку и парсим имена
                                            nmProjInfoHelper.FileGetText(projInfo, lMdl, lFl, false, this /* MessageBox owner */, false);
                                        }
                                    }

                                    // Output files get the same parsing as input files; OnDemand
                                    // files are skipped in both loops.
                                    foreach (nmDataFileInfo lFl in lMdl.OutFiles)
                                    {
                                        // для файлов OnDemand ничего не делаем
                                        if (nmDataFileFormat.OnDemand != lFl.FileFormat)
                                        {
                                            // загружаем файл в строку и парсим имена
                                            nmProjInfoHelper.FileGetText(projInfo, lMdl, lFl, false, this /* MessageBox owner */, false);
                                        }
                                    }
                                }
                            }

                        // Table and Table2D files may carry reference points with a negative
                        // index; these are clamped to 0.
                        foreach (nmModelInfo lMdl in projInfo.Models)
                        {
                            foreach (nmDataFileInfo lFl in lMdl.InFiles)
                            {
                                if (nmDataFileFormat.Table == lFl.FileFormat || nmDataFileFormat.Table2D == lFl.FileFormat)
                                {
                                    bool bChanged = false;
                                    foreach (nmRefPoint rp in lFl.RefPoints)
                                    {
                                        if (rp.Index < 0)
                                        {
                                            rp.Index = 0;
                                            bChanged = true;
                                        }
                                    }

                                    // The LineNumber rewrite happens only when at least one index
                                    // was clamped in this file.
                                    if (bChanged)
                                        foreach (nmFileParamInfo fpi in lFl.Params)
                                        {
                                            if (0 == fpi.LineNumber)
                                                fpi.LineNumber = -1;
                                        }
                                }
                            }

                            // Output table files get the same clamp and LineNumber rewrite as
                            // input table files.
                            foreach (nmDataFileInfo lFl in lMdl.OutFiles)
                            {
                                foreach (nmRefPoint rp in lFl.RefPoints)
                                {
                                    if (nmDataFileFormat.Table == lFl.FileFormat || nmDataFileFormat.Table2D == lFl.FileFormat)
                                    {
                                        bool bChanged = false;
                                        foreach (nmRefPoint nrp in lFl.RefPoints)
                                        {
                                            if (nrp.Index < 0)
                                            {
                                                nrp.Index = 0;
                                                bChanged = true;
                                            }
                                        }

                                        if (bChanged)
                                            foreach (nmFileParamInfo fpi in lFl.Params)
                                            {
                                                if (0 == fpi.LineNumber)
                                                    fpi.LineNumber = -1;
                                            }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Any exception in the compatibility block rejects the project: the user
                        // sees the read error text with e.Message followed by a double-quote
                        // character, and the error is logged.
                        bRes = false;
                        nmMessageBox.Show(this, nmMUISupport.nmMainCtlReadPrjText + e.Message + Char.ConvertFromUtf32(0x22), nmMUISupport.nmMainCtlReadPrjCaption, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        AddToLog(nmMUISupport.nmMainCtlReadPrjText, e, true);
                    }
                }

                if (bRes)
                {
                    // Project mode and user access are combined as bit flags: the mode is kept
                    // only when all its bits lie inside the access mask. Example with masks 2 and
                    // 1: 2 & 1 = 0, which differs from 2, so the mode becomes the access value;
                    // with access 3 the mode 2 is kept. Access None skips the check.
                    if (projInfo != null)
                        if (RegInfo.RegInfo.ProjectModeUserAccess != nmProjectModeUserAccess.None)
                            if ((int)projInfo.Mode != ((int)projInfo.Mode & (int)RegInfo.RegInfo.ProjectModeUserAccess))
                                projInfo.Mode = RegInfo.RegInfo.ProjectModeUserAccess; // 'Директор': проект загружен, НО иного режима запуска
                }

                // Every ordered pair (i, j) of distinct task positions is compared, so duplicates
                // are found whichever way round they sit.
                if (bRes && projInfo != null) /* проверка, что все задачи в проекте - разные объекты и имеют разные имена. Убирает проблемы дублирования */
                {
                    for (int i = 0; i < projInfo.Tasks.Count; i++)
                    {
                        nmTaskInfo ti1 = projInfo.Tasks[i];
                        for (int j = 0; j < projInfo.Tasks.Count; j++)
                        {
                            if (i != j)
                            {
                                nmTaskInfo ti2 = projInfo.Tasks[j];
                                // The same object at two positions is split: position j gets a
                                // copy, so the renaming and ID reset below change only that copy
                                // and not the task at i.
                                if (ti1 == ti2)
                                {
                                    ti2 = ti2.CreateCopy(true);
                                    projInfo.Tasks.Set(j, ti2);
                                }

                                // Names are compared case-insensitively. Example: with tasks
                                // "Opt", "opt" and "Opt_2", at i = 0, j = 1 the candidate "Opt_2"
                                // clashes with the third task, so the counter moves to 3, the scan
                                // restarts, nothing clashes, and the second task is renamed
                                // "Opt_3".
                                if (String.Compare(ti2.Name, ti1.Name, true) == 0)
                                {
                                    int iCounter = 2;
                                    string sName = ti1.Name + "_" + iCounter;
                                    for (int k = 0; k < projInfo.Tasks.Count; k++)
                                    {
                                        if (j != k)
                                        {
                                            nmTaskInfo ti3 = projInfo.Tasks[k];
                                            if (String.Compare(ti3.Name, sName, true) == 0)
                                            {
                                                // ищем новое уникальное имя
                                                iCounter++;
                                                sName = ti1.Name + "_" + iCounter;
                                                // Setting k to -1 makes the loop's increment restart
                                                // the scan at 0, so each new candidate name is
                                                // checked against every other task again; position j
                                                // itself is skipped because that task is being
                                                // renamed.
                                                k = -1;
                                            }
                                        }
                                    }
                                    ti2.Name = sName;
                                }

                                // A task with the same ID as the one at i gets a new ID from the
                                // project, so IDs stay distinct after the copy above.
                                if (ti2.ID == ti1.ID)
                                {
                                    projInfo.IdReset(ti2);
                                }
                            }
                        }
                    }
                }

                // Processor definition IDs are reset only when the project has a processor pool.
                if (bRes && projInfo != null && projInfo._alCPUArr != null)
                {
                    projInfo.ResetCPUDefIds();
                }

                // Formulas are rewritten for the string ID scheme only when the project's string
                // ID storage has not been initialised yet.
                if (bRes && projInfo != null && !projInfo.IsInitedStringIDStorage())
                    projInfo.CorrectFormulaForNewSringID();

                if (bRes && projInfo != null)
                {
                    // For each model, a standard model whose stored connection uses Exchange mode
                    // is switched to bashModel; External projects are left untouched.
                    if (nmProjDataExchangeType.External != projInfo.Type)
                        foreach (nmModelInfo model in projInfo.Models)
                        {
                            var connection = lornetroConnectionInfoHelper.LoadConnection(model.connectionSettingsUID);
                            // стандартная модель с файлообменным соединением переводится в пакетную
                            if (nmProjInfo.nmModelTypeGuides.standartModel == model.ModelTypeGuid
                                && IosoConnectionModes.Exchange == connection.ConnectionMode)
                                model.ModelTypeGuid = nmProjInfo.nmModelTypeGuides.bashModel;
                        }
                }

                #region загрузка для новой функциональности

                //=========================================================
                if (bRes && projInfo != null)
                {
                    // Only when a file name was given: a restored backup gets both extensions
                    // stripped plus "_restored" and the native extension, e.g. dir/name.a.b
                    // becomes dir/name_restored with that extension; an opmx file keeps its
                    // directory and base name but takes the native extension.
                    if (!String.IsNullOrEmpty(sFileName))
                    {
                        if (restore)
                            sFileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(FileNameForOpen), System.IO.Path.GetFileNameWithoutExtension(System.IO.Path.GetFileNameWithoutExtension(FileNameForOpen)) + "_restored" + nmMUISupport.nmMainCtlExtens);
                        else if (isOpmx)
                            sFileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(FileNameForOpen), System.IO.Path.GetFileNameWithoutExtension(FileNameForOpen)) + nmMUISupport.nmMainCtlExtens;

                        // An import stores an empty project path and current file name, so the
                        // project is not tied to the file it was imported from; otherwise both
                        // take the possibly rewritten sFileName.
                        projInfo.ProjFilePath = m_sProjFileNameCurrent = bIsImport ? "" : sFileName;
                    }

                    // Each model's approximation model is loaded only when its file exists; a load
                    // failure does not stop the apply.
                    foreach (nmModelInfo minf in projInfo.Models)
                    {
                        if ((minf.ApproximationModel != null) && File.Exists(minf.ApproximationModel.ModelPath))
                            try
                            {
                                minf.ApproximationModel.LoadModel(false);
                            }
                            catch (Exception e)
                            { }
                    }
                }

                // загрузка модельных процессов
                if (bRes && projInfo != null)
                {
                    // The process list is built only when the project has none or it is empty; an
                    // existing list is kept as loaded.
                    if (projInfo.ModelsProcesses == null || projInfo.ModelsProcesses.List == null || projInfo.ModelsProcesses.List.Count == 0)
                    {
                        try
                        {
                            // MaxProcesses is the number of pool entries, or 1 when there is no
                            // pool; e.g. a pool of 4 processors gives 4.
                            projInfo.ModelsProcesses = new nmProjInfo.lornetroModelProcessesList();

                            // вычисление MaxProcesses из пула
                            projInfo.ModelsProcesses.MaxProcesses = (projInfo._alCPUArr != null) && (projInfo._alCPUArr.Count > 0) ? projInfo._alCPUArr.Count : 1;

                            // The saved connection list is loaded once and shared by all models in
                            // the loop.
                            var connections = lornetroConnectionInfoHelper.LoadList();
                            foreach (nmModelInfo minf in projInfo.Models)
                            {
                                lornetroModelProcesses mp = new nmProjInfo.lornetroModelProcesses();
                                mp.RefID = (int)minf.ID;

                                bool collectedByLimited = false;
                                // A "NoMove" field set to true, recorded among the fields that
                                // failed to deserialize for this model, marks a model whose
                                // calculation was limited; such a model gets one checked
                                // connection with one process.
                                if (nmSerializeHelper.DeserializeProblemFields.ContainsKey(minf))
                                {
                                    nmSerializeHelper.DeserializeField fld = nmSerializeHelper.DeserializeProblemFields[minf];
                                    if ("NoMove" == fld.Name && (bool)fld.Value)
                                        collectedByLimited = true;
                                }

                                if (collectedByLimited) //было ограничение просчета
                                {
                                    mp.ProcessesLimited = true;
                                    lornetroModelProcesses.ConnectionInfo mlci = new nmProjInfo.lornetroModelProcesses.ConnectionInfo();
                                    mlci.Checked = true;
                                    mlci.Processes = 1;
                                    // The connection is taken from the saved list by the model's
                                    // connection UID, or, when that UID is missing from the list,
                                    // rebuilt by RestoreConnection into the same entry.
                                    if (connections.ContainsKey(minf.connectionSettingsUID))
                                        mlci.Connection = (lornetroNetworkConnectionInfo)connections[minf.connectionSettingsUID];
                                    else
                                        nmProjInfoCls.RestoreConnection(minf, mlci);
                                    // Connections are keyed by their unique ID, the same key used
                                    // for pool connections below.
                                    mp.Connections.Add(mlci.Connection.GetUniqID(), mlci);
                                }
                                else
                                {
                                    // Without the limit, every pool processor contributes one
                                    // checked connection with one process; pool entries that share
                                    // a connection UID are added only once.
                                    mp.ProcessesLimited = false;

                                    // пул вычислителей
                                    if ((projInfo._alCPUArr != null) && (projInfo._alCPUArr.Count > 0))
                                        for (int ind = 0; ind < projInfo._alCPUArr.Count; ind++)
                                        {
                                            var connection = (lornetroNetworkConnectionInfo)((nmCPUDef)projInfo._alCPUArr[ind]).connection;
                                            var connectionUID = connection.GetUniqID();
                                            if (!mp.Connections.ContainsKey(connectionUID))
                                            {
                                                var modelConnection = new lornetroModelProcesses.ConnectionInfo();
                                                modelConnection.Connection = connection;
                                                modelConnection.Checked = true;
                                                modelConnection.Processes = 1;
                                                mp.Connections.Add(modelConnection.Connection.GetUniqID(), modelConnection);
                                            }
                                        }
                                    else
                                    {
                                        // With no processor pool, the model's processes are
                                        // initialised by InitModelProcessNM.
                                        nmProjInfoCls.InitModelProcessNM(minf, mp);
                                    }
                                }

                                // Entries are keyed by the model ID set on RefID above.
                                projInfo.ModelsProcesses.List.Add(mp.RefID, mp);
                            }
                        }
                        catch (Exception e) { };
                    }
                }

                //конвертирование имен баз соединений
                if (bRes && projInfo != null && projInfo.ModelsProcesses != null)
                {
                    //перенос в область действий процессов. Это делается для того чтобы процессы не писали прямо в reg key пока был флаг используй базовый путь
                    foreach (var mp in projInfo.ModelsProcesses.List)
                    {
                        foreach (var pc in mp.Value.Connections)
                        {
                            pc.Value.UseLocalPath = true;
                        }
                    }

                    // The connection list is loaded again here, because this block also runs when
                    // the process list came from the file and was not built above.
                    var connections = lornetroConnectionInfoHelper.LoadList();

                    // Projects below version 32 are migrated to connection IDs by remapping each
                    // process's base connection against the saved list; names are then refreshed
                    // for every project.
                    if (projInfo.InternalVersion < 32) // версия проекта для перехода на connectionID
                        foreach (var mp in projInfo.ModelsProcesses.List)
                        {
                            projInfo.UpdateModelProcessBaseConnection(connections, mp.Value);
                        }

                    projInfo.ModelsProcesses.UpdateConnectionNames(connections);
                }

                //загрузка пользовательких значений параметров
                //конвертирование userValue из строкового типа в вещественный
                if (bRes && projInfo != null && projInfo.InternalVersion < 27)
                {
                    // Before version 27 the user value was stored as a string. It was recorded
                    // among the fields that failed to deserialize, and it is moved into
                    // defaultValue here with its type converted.
                    foreach (nmFileParamInfo fparam in nmProjInfoHelper.GetParams(projInfo, true, true, true, true, null, false))
                    {
                        if (nmSerializeHelper.DeserializeProblemFields.ContainsKey(fparam))
                        {
                            nmSerializeHelper.DeserializeField fld = nmSerializeHelper.DeserializeProblemFields[fparam];
                            if ("userValue" == fld.Name)
                            {
                                string serString = (string)fld.Value;

                                // String-format parameters keep the raw text; for the others an
                                // empty string gives null, and other text is parsed with
                                // double.TryParse under the current culture. Text that does not
                                // parse leaves defaultValue unchanged.
                                if (nmFileParamFormatType.String == fparam.Format.FormatType)
                                {
                                    fparam.defaultValue = serString;
                                }
                                else if (String.IsNullOrEmpty(serString))
                                {
                                    fparam.defaultValue = null;
                                }
                                else
                                {
                                    double fv;
                                    if (double.TryParse(serString, out fv))
                                        fparam.defaultValue = fv;
                                }
                            }
                        }
                    }
                }

                // Parametric studies are only maintained for projects whose exchange type is not
                // External.
                if (bRes && projInfo != null && projInfo.Type != nmProjDataExchangeType.External)
                {
                    foreach (var item in projInfo.ParamStudioTasks)
                    {
                        // ID 0 means no ID was assigned; a new parametric-study ID is drawn from
                        // the project.
                        if (item.ID == 0)
                            item.ID = projInfo.IdNewForParametricStudy();

                        // IDs above the given limit are reported in the log, with the study name
                        // and ID.
                        AddToLogAssertIf("ApplyProjInfo. Недопустимый ID для профиля параметрии: " + item.ID + ". Профиль: \"" + item.Name + "\".", item.ID <= 4294940000u);
                    }

                    // Required studies are added before the current study ID is checked, so an ID
                    // pointing to one of them can still resolve.
                    projInfo.AddRequiredParametricStudiesIfNeed();

                    // UInt32.MaxValue marks the default study, the same value later passed to
                    // GetParametricStudy to fetch it; an unset ID or one with no matching study
                    // falls back to it.
                    if (projInfo.idCurrentParamTask == 0 || projInfo.GetParametricStudy(projInfo.idCurrentParamTask, false) == null)
                        // переводит Id профиля, который ссылается на несуществующий, в надлежащий вид
                        projInfo.idCurrentParamTask = UInt32.MaxValue;

                    // IgnoreDirty is raised while the current study is reselected and restored in
                    // finally even if the call throws, so this reselection does not mark the
                    // project dirty.
                    var ignoreDirty = nmProjInfoCls.IgnoreDirty;
                    nmProjInfoCls.IgnoreDirty = true;
                    try
                    {
                        // The target ID is saved, the field is zeroed, and the study is then
                        // selected through SetCurrentParametricStudy; a failure here is logged and
                        // the apply continues.
                        var currentTask = projInfo.idCurrentParamTask;
                        projInfo.idCurrentParamTask = 0;
                        projInfo.SetCurrentParametricStudy(currentTask);
                    }
                    catch (Exception e) { AddToLog("ApplyProjInfo. SetCurrentParametricStudy", e, true); }
                    finally { nmProjInfoCls.IgnoreDirty = ignoreDirty; }
                }

                // ======
                if (bRes && projInfo.InternalVersion < 38)
                {
                    foreach (nmModelInfo minf in projInfo.Models)
                    {
                        if (minf.isEmbedded && minf.ShowGUI)
                        {
                            AddToLog("ApplyProjInfo. " +
                                "Сброшен показ GUI у встроенной модели (допустим только для внешних моделей): " + minf.Name + "\r\n" +
                                "ID: " + minf.ID + "\r\n" +
                                "Type: " + minf.ModelTypeGuid);
            
                            minf.ShowGUI = false;
                        }
                    }
                }

                // ::::::: ДО ЭТОГО ЗАГРУЗКА ПРОЕКТА :::::::
                ProjInfo = projInfo;
                // Everything from here on runs against the project just assigned to the control's
                // ProjInfo; that assignment runs even when bRes is false.
                if (bRes && projInfo != null)
                {
                    m_Core.ProjFilePath = projInfo.ProjFilePath;
                    // An opened opmx file switches iosoPath out of read-only mode.
                    if (isOpmx)
                    {
                        iosoPath.SetReadonlyMode(false);
                    }

                    // Leading protocol points with iteration index 0 are set to 1, and the scan
                    // stops at the first nonzero index. Example: indices 0, 0, 2 become 1, 1, 2;
                    // indices 1, 0 stay as they are.
                    foreach (nmTaskInfo ntinfo in projInfo.Tasks)
                        foreach (nmCalcProtocolPoint cpp in ntinfo.CalcProtocol)
                            if (cpp.IterationIndex == 0)
                                cpp.IterationIndex = 1;
                            else
                                break;

                    // Backward compatibility: если загружаемый проект сохранен в версии до 145,
                    // синтетические параметры всех рассчитанных при этом точек были рассчитаны неправильно (ошибка!),
                    // которая фиксирована в версии 145.
                    // Ошибочные значения синтетических целого параметрии нужно обнулить
                    if (projInfo.InternalVersion < 145)
                    {
                        // Only the stored synthetic values of parametric protocol points are
                        // dropped; the points themselves stay.
                        foreach (var item in projInfo.ParamStudioTasks)
                            foreach (nmProtocolPoint nmp in item.ParamStudioProtocol)
                                nmp.SyntheticParams = null;
                    } 
                    // ============================================

                    // Начиная с версии 142 используется EndedIter
                    {
                        // For every task with a non-empty protocol, iEndedIter is set to the
                        // iteration index of the last protocol point, whatever the file version.
                        foreach (nmTaskInfo task in projInfo.Tasks)
                            if (task.CalcProtocol.Count > 0)
                            {
                                int new_iEndedIter = task.CalcProtocol[task.CalcProtocol.Count - 1].IterationIndex;
                                if (task.iEndedIter != new_iEndedIter)
                                    task.iEndedIter = new_iEndedIter;
                            }
                    }
                    // ============================================

                    // Начиная с версии 137 флаг bFullCalculatedPoint записывается в файл.
                    // Для более старых версий файлов нужно восстановить его.
                    // Если протокол содержит нерассчитанные точки, то можно исключить из протокола только последние такие точки,
                    // т.к. анализируем файлы сохраненные прекращением процесса оптимизации (в этом случае максимум одна точка может не быть рассчитана полностью).
                    {
                        // Shared across both loops below: the first point whose flag cannot be
                        // recovered is logged with an empty prefix and true as the condition,
                        // later ones with "ASSERT!" and false. The flag is cleared after any point
                        // that needed recomputation, even one that recovered.
                        bool bFirstAssert = true;
                        foreach (nmTaskInfo task in projInfo.Tasks)
                            foreach (nmCalcProtocolPoint item in task.CalcProtocol)
                                if (item.Protocol.bFullCalculatedPoint == false)
                                {
                                    // The flag is recomputed from the point's data; if it is still
                                    // false, the output values are overwritten with abnormal
                                    // values and the flag is recomputed once more.
                                    item.Protocol.IsFullCalculatedPointUpdate();

                                    if (item.Protocol.bFullCalculatedPoint == false)
                                    {
                                        AddToLogAssertIf((bFirstAssert ? "" : "ASSERT!") + String.Format("ApplyProjInfo. Протокол задачи {0}. Нерассчитанная точка {1} обнаружена в протоколе задачи. Не удалось восстановить флаг, будет переведена в abnormal.", task.Name, item.CallIndex), bFirstAssert);
                                        nmMathHelper.GenerateAbnormalValue(ref item.Protocol.OutParams);
                                        item.Protocol.IsFullCalculatedPointUpdate();
                                    }

                                    bFirstAssert = false;
                                }

                        // The common project protocol is checked the same way as each task's
                        // protocol.
                        foreach (nmCalcProtocolPoint item in projInfo.CalcProtocol)
                            if (item.Protocol.bFullCalculatedPoint == false)
                            {
                                item.Protocol.IsFullCalculatedPointUpdate();

                                if (item.Protocol.bFullCalculatedPoint == false)
                                {
                                    AddToLogAssertIf((bFirstAssert ? "" : "ASSERT!") + String.Format("ApplyProjInfo. Нерассчитанная точка {0} обнаружена в общем протоколе. Не удалось восстановить флаг, будет переведена в abnormal.", item.CallIndex), bFirstAssert);
                                    bFirstAssert = false;
                                    nmMathHelper.GenerateAbnormalValue(ref item.Protocol.OutParams);
                                    item.Protocol.IsFullCalculatedPointUpdate();
                                }

                                bFirstAssert = false;
                            }
                    }
                    // ============================================

                    if (projInfo.InternalVersion < 13 && projInfo.Type != nmProjDataExchangeType.External)
                        projInfo.ForceSynchronizeParametricProtocols();

                    // ============================================
                    foreach (nmTaskInfo tinfo in projInfo.Tasks)
                    {
                        // A grid column format "d", in any letter case, is replaced by "F0" in the
                        // Pareto, improvement and history grids; "D" is an integer-only .NET
                        // format, while "F0" also formats floating-point values with no decimals.
                        foreach (ResultGUIProfile gp in tinfo._arrResultGUIProfiles)
                        {
                            if (gp.Pareto.ColumnArr != null)
                                foreach (nmShared.nmGridColumnInfo fmt in gp.Pareto.ColumnArr)
                                {
                                    if (fmt.Format.ToLower() == "d")
                                        fmt.Format = "F0";
                                }

                            if (gp.ObjImpr.ColumnArr != null)
                                foreach (nmShared.nmGridColumnInfo fmt in gp.ObjImpr.ColumnArr)
                                {
                                    if (fmt.Format.ToLower() == "d")
                                        fmt.Format = "F0";
                                }

                            if (gp.History.ColumnArr != null)
                                foreach (nmShared.nmGridColumnInfo fmt in gp.History.ColumnArr)
                                {
                                    if (fmt.Format.ToLower() == "d")
                                        fmt.Format = "F0";
                                }
                        }
                    }
                    // The protocol is synchronised after all per-point fixes above, so it works on
                    // the corrected data.
                    projInfo.SynchronizeProtocol();
                    // ============================================
                    UpdateFileReopenProjList(projInfo.ProjFilePath);

                    // Loop synchronisation runs before loop models collect their member models in
                    // the next loop.
                    projInfo.PATCH_SynchronizeLoop();

                    // Each loop model gathers its member models through CollectLoopModels.
                    foreach (nmModelInfo minf in projInfo.Models)
                        if (minf.isLoop) projInfo.CollectLoopModels(minf);

                    foreach (nmModelInfo minf in projInfo.Models)
                    {
                        // A Signed completion sign is kept only for Script run types; for any
                        // other run type it is reset to None.
                        if (nmFileExeRunType.Script != minf.ExeRunType && nmModelCompletionSign.Signed == minf.Completion.Sign) minf.Completion.Sign = nmModelCompletionSign.None;
                        if (nmModelTypeGuides.Loop == minf.ModelTypeGuid)
                        {
                            nmFileParamInfo slp = minf.LoopConditionParam;
                            // Loop models clear the separator on both the condition and the
                            // iterator parameter; this overrides the default separator set earlier
                            // for every file parameter.
                            minf.LoopIteratorParam.Separator = slp.Separator = "";
                        }
                    }
                    // ============================================
                    foreach (nmModelInfo minf in projInfo.Models)
                        foreach (nmModelSafeFileInfo safeFile in minf.SafeFiles)
                            if (safeFile.ID == 0)
                                safeFile.ID = projInfo.IdNew();


                    // Projects below version 29 reload their default parameter values.
                    if (projInfo.InternalVersion < 29)
                    {
                        projInfo.ReloadDefaultParamValues();
                    }
                }
                #endregion
                // сбор сборщика мусра после загрузки/подготовки проекта
                nmThreadHlpr.GCCollect();

                // ::::::: ЗАКОНЧИЛИ ЗАГРУЗКУ ПРОЕКТА :::::::

                bDirty = bIsImport;
                // For an import bDirty starts true. With a file name, the Pareto lists are loaded
                // from the path derived from ProjFilePath; the call can set bDirty and its result
                // replaces bRes.
                if (bRes)
                {
                    // Synthetics of the selected task are recalculated before the Pareto lists are
                    // loaded.
                    projInfo.Tasks.RecalcSelectedTaskSyntetics(projInfo);

                    // загрузка параметров ко всякой всячине
                    if (!String.IsNullOrEmpty(FileNameForOpen))
                    {
                        string fileParetoName = nmProjInfoCls.GetParetoFilePath(projInfo.ProjFilePath);
                        bRes = LoadParetoDynamicLists(fileParetoName, ref bDirty);
                    }
                }

                if (bRes)
                {
                    // The transfer target cache is rebuilt only after every model and connection
                    // change above is in place.
                    projInfo.RebuildTransferTargetModelsCache();
                    // ТОЛЬКО ПОСЛЕ ПОЛНОЙ ЗАГРУЗКИ, ТОЛЬКО ДЛЯ ПАРАМЕТРИИ

                    if (projInfo.Type != nmProjDataExchangeType.External)
                    {
                        //в старых проектах указывается эта версия для параметрии. Но в новых версиях грид с параметрией был изменен.
                        if (projInfo.ParamStudioTasks.Count == 1 &&
                            !projInfo.ParamStudioTasks[0].ParamStudioGraphSettings.Graps[0].Graph1.ptMarkerSelected.Color.Equals(projInfo.ParamStudioGraphSettings.Graps[0].Graph1.ptMarkerSelected.Color))
                        {
                            projInfo.ParamStudioTasks.Clear();
                            projInfo.AddRequiredParametricStudiesIfNeed();
                        }

                        // Called in both cases, so the required studies exist even when the list
                        // was not cleared.
                        projInfo.AddRequiredParametricStudiesIfNeed();
                    }
                }
                // Migrations that move files or save the project run only when opening, not when
                // importing.
                if (bRes && !bIsImport)
                {
                    // Below version 20 the safe-file key folders are reformed; if anything
                    // changed, the work folder and the project are saved right away.
                    if (projInfo.InternalVersion < 20)
                        if (m_Core.ReformSafeFilesKeyFolders())
                        {
                            nmModelSafeFileInfo.SaveWorkFolder();
                            ProjSave(false, true);
                        }

                    // Up to version 37 the default study, the one with ID UInt32.MaxValue, is
                    // renamed to "Default study" if it has another name.
                    if (projInfo.InternalVersion <= 37)
                    {
                        // После 37 версии стандартное имя для "режима по умолчанию" = "Default study"
                        if (projInfo.Type != nmProjDataExchangeType.External)
                        {
                            var defaultStudy = projInfo.GetParametricStudy(UInt32.MaxValue, true);
                            if (defaultStudy != null && "Default study" != defaultStudy.Name) 
                                defaultStudy.Name = "Default study";
                        }
                    }

                    // Below version 30 files saved for parametric studies lie directly in the root
                    // folder; they move into the default study's subfolder, named with invalid
                    // path characters replaced by "_".
                    if (projInfo.InternalVersion < 30)
                        if (projInfo.Type != nmProjDataExchangeType.External)
                        {
                            // После 30 версии файлы, сохраняемые для профилей параметрии параметрии, изменили местоположение
                            try
                            {
                                // Without a project path there is no stored root folder to
                                // migrate, so the step is skipped.
                                if (!String.IsNullOrEmpty(projInfo.ProjFilePath))
                                {
                                    var rootDirPath = Path.Combine(nmModelSafeFileInfo.GetRootDirectoryStoredPath(projInfo), nmMUISupport.csParametricSafeFilesDirName);

                                    if (Directory.Exists(rootDirPath))
                                    {
                                        var rootDirFiles = Directory.GetFiles(rootDirPath);
                                        var rootDirDirectories = Directory.GetDirectories(rootDirPath);
                                        var profileDefaultDirPath = Path.Combine(rootDirPath, nmShared2.nmFileHelper.RemoveInvalidFilePathCharacters(projInfo.GetParametricStudy_Default(true).Name, "_"));

                                        // The default study folder is created only when the root
                                        // holds at least one file or folder.
                                        if (rootDirFiles.Length != 0 || rootDirDirectories.Length != 0)
                                        {
                                            if (!Directory.Exists(profileDefaultDirPath)) nmPath.DirectoryCreate(profileDefaultDirPath);

                                            // Sanitised study names identify subfolders that
                                            // already belong to a study; those stay in place.
                                            HashSet<string> profileNames = new HashSet<string>();
                                            for (int i = 0; i < projInfo.ParamStudioTasks.Count; i++)
                                                profileNames.Add(nmShared2.nmFileHelper.RemoveInvalidFilePathCharacters(projInfo.ParamStudioTasks[i].Name, "_"));

                                            // Each loose file moves into the default study folder,
                                            // replacing any file of the same name there. The
                                            // case-insensitive path check prevents moving a file
                                            // onto itself.
                                            foreach (var safeFilePathInRoot in rootDirFiles)
                                            {
                                                var safeFilePathInProfileDefault = Path.Combine(profileDefaultDirPath, Path.GetFileName(safeFilePathInRoot));

                                                if (!String.Equals(safeFilePathInRoot, safeFilePathInProfileDefault, StringComparison.CurrentCultureIgnoreCase))
                                                {
                                                    if (File.Exists(safeFilePathInProfileDefault)) File.Delete(safeFilePathInProfileDefault);
                                                    nmPath.FileMove(safeFilePathInRoot, safeFilePathInProfileDefault);
                                                }
                                            }

                                            // Subfolders not named after any study move under the
                                            // default study folder, replacing any existing folder
                                            // with that name; errors anywhere in this migration
                                            // are logged and the apply continues.
                                            foreach (var profileDirInRoot in rootDirDirectories)
                                            {
                                                var profileSubDirName = Path.GetFileName(profileDirInRoot);
                                                if (!profileNames.Contains(profileSubDirName))
                                                {
                                                    var profileSubDirInProfileDefault = Path.Combine(profileDefaultDirPath, profileSubDirName);

                                                    if (!String.Equals(profileDirInRoot, profileSubDirInProfileDefault, StringComparison.CurrentCultureIgnoreCase))
                                                    {
                                                        if (Directory.Exists(profileSubDirInProfileDefault)) nmPath.DirectoryDelete(profileSubDirInProfileDefault, true);
                                                        nmPath.DirectoryMove(profileDirInRoot, profileSubDirInProfileDefault);
                                                    }
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                            catch (Exception e) { AddToLog("ApplyProjInfo. Заплатка на проекты до After_2024_01_11, корректируются сохраняемые файлы параметрии.", e, true); }
                        }

                    // 2026-06-06 Исправили ID "Selective calculation", теперь он фиксированный, но у проекта мог быть другой ID
                    if (projInfo.Type != nmProjDataExchangeType.External)
                    {
                        // The study named "Recalculation", if present, gets the fixed ID
                        // UInt32.MaxValue - 1; if it was the current study, the current ID moves
                        // with it, so the selection is kept.
                        nmParametricTask task = projInfo.GetParametricStudy("Recalculation", false, false);
                        if (task != null && task.ID != UInt32.MaxValue - 1)
                        {
                            if (projInfo.idCurrentParamTask == task.ID) projInfo.idCurrentParamTask = UInt32.MaxValue - 1;
                            task.ID = UInt32.MaxValue - 1;
                        }

                        // "Selective calculation" is fetched with true as the second argument and
                        // gets the fixed ID UInt32.MaxValue - 2, again carrying the current
                        // selection along.
                        task = projInfo.GetParametricStudy("Selective calculation", true, false);
                        if (task.ID != UInt32.MaxValue - 2)
                        {
                            if (projInfo.idCurrentParamTask == task.ID) projInfo.idCurrentParamTask = UInt32.MaxValue - 2;
                            task.ID = UInt32.MaxValue - 2;
                        }

                        // 2026-06-06 Обработки проекта с ID-профилями параметрии взяты не из проекта, поэтому проверка после All-заплаток
                        if (projInfo.GetParametricStudy(projInfo.idCurrentParamTask, true) == null)
                        {
                            // A current ID that still resolves to no study after the two fixes
                            // above falls back to the default study.
                            projInfo.idCurrentParamTask = UInt32.MaxValue;
                        }
                    }

                    // убираем ненужный каталог для сохранения файлов
                    // дополнительные файлы в каталоге по умолчанию удалять нельзя, их может не быть в проекте и это не является ошибкой
                    if (!String.IsNullOrEmpty(projInfo.ProjFilePath))
                    {
                        // Below version 37 the storage folder and the backup, autosave and Pareto
                        // files are located under the old base path. The four paths must be read
                        // while isOldCurrentBasePath is true, before it is cleared for the new
                        // locations.
                        if (projInfo.InternalVersion < 37)
                        {
                            iosoPath.isOldCurrentBasePath = true;
                            var pathToStorage = nmModelSafeFileInfo.GetRootDirectoryStoredPath();
                            var pathToProjectBackup = iosoPath.GetBackupFilePath(projInfo.ProjFilePath);
                            var pathToProjectAutosave = iosoPath.GetAutosaveFilePath(projInfo.ProjFilePath);
                            var pathToProjectPareto = iosoPath.GetParetoFilePath(projInfo.ProjFilePath);
                            iosoPath.isOldCurrentBasePath = false;
                            // Any existing folder at the new storage location is deleted before
                            // the old folder is moved there.
                            if (Directory.Exists(pathToStorage))
                            {
                                var pathToStorageNew = nmModelSafeFileInfo.GetRootDirectoryStoredPath();
                                if (Directory.Exists(pathToStorageNew)) nmPath.DirectoryDelete(pathToStorageNew, true);
                                iosoExternalManagement.MoveDirectory(pathToStorage, pathToStorageNew, true);
                            }

                            // The backup, autosave and Pareto files are moved from their old-base
                            // paths to the paths computed under the new base.
                            MoveExistingFile(pathToProjectBackup, iosoPath.GetBackupFilePath(projInfo.ProjFilePath));
                            MoveExistingFile(pathToProjectAutosave, iosoPath.GetAutosaveFilePath(projInfo.ProjFilePath));
                            MoveExistingFile(pathToProjectPareto, iosoPath.GetParetoFilePath(projInfo.ProjFilePath));
                        }

                        // For opmx projects the work folder is loaded when the file does not exist
                        // or is not locked; for other projects it is loaded only when the project
                        // is not read-only.
                        if (isOpmx ? !File.Exists(projInfo.ProjFilePath) || !nmProjInfoCls.IsFileLocked(projInfo.ProjFilePath) : !nmProjInfoCls.ReadOnlyProj)
                            nmModelSafeFileInfo.LoadWorkFolder();
                    }
                }

                if (bRes)
                {
                    // Every parametric protocol point, passed with false, and every task protocol
                    // point, passed with true, is checked by CheckAndPatchPointCrashIncident.
                    foreach (var item in projInfo.ParamStudioTasks)
                        foreach (nmProtocolPoint np in item.ParamStudioProtocol)
                            CheckAndPatchPointCrashIncident(projInfo, np, false);

                    foreach (nmTaskInfo task in projInfo.Tasks)
                        foreach (nmCalcProtocolPoint np in task.CalcProtocol)
                            CheckAndPatchPointCrashIncident(projInfo, np.Protocol, true);
                }


                // Both patch methods receive bRes by reference and run even when it is already
                // false, so each must check it and may clear it.
                ApplyProjInfo_PATCH_After_2025_11_10(projInfo, ref bRes);
                ApplyProjInfo_PATCH_After_2026_06_05(projInfo, ref bRes);

                if (bRes)
                {
                    ProjTypeCaptionUpdate();
                    SwitchEnabledOnTaskStatusChanging();
                    // With no task to present the navigator opens the Models panel; otherwise that
                    // task is selected, change events fire, and the Task panel is shown and
                    // focused.
                    nmProjInfo.nmTaskInfo taskForShowMenu = CheckModifyStatusToPresent();
                    if (taskForShowMenu == null)
                    {
                        nmNvgPnlButtonPress(nmSharedConst.nmNvgState.Models);
                    }
                    else
                    {
                        projInfo.Tasks.Selected = projInfo.Tasks.IndexOf(taskForShowMenu);
                        FireProjInfoChanged();
                        FireProjViewChanged();
                        nmNvgPnlButtonPress(nmSharedConst.nmNvgState.Task);
                        ((nmTaskSetting.nmTaskSettingCtl)nmDetailCtl1.ControlByIndex(nmSharedConst.nmNvgState.Task)).Focus();
                    }
                }

                if (bRes)
                {
                    // Open PLM dialogs are given the new project only on success.
                    ApplyToPlmActiveDlg(projInfo);
                }

                if (bRes)
                {
                    // пересохраняем в случае открытого opmx проекта
                    //Нужно!!! при открытии opmx проекта пересохранить чтоб закрепить последнюю версию
                    if (isOpmx)
                    {
                        // An opened opmx project is saved at once in binary form to ProjFilePath,
                        // which was rewritten above to the native extension.
                        projInfo.SaveToBinaryFile(projInfo.ProjFilePath, false, null, null, true);
                    }
                }

                // устанавливаем флаг грязного проекта
                if (bDirty)
                {
                    // The ProjInfo dirty bit is OR-ed in, so dirty flags already set elsewhere are
                    // kept.
                    nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.ProjInfo;
                    IsDirty = true;
                }
                else
                {
                    // A project opened from file without changes starts clean.
                    IsDirty = false;
                }
                return bRes;
            }
            catch (Exception e)
            {
                // An unexpected exception anywhere in the apply is logged, shown to the user as an
                // internal error and reported as failure; the finally block still unfreezes
                // notifications.
                AddToLog("ApplyProjInfo", e, true);
                nmWinControls.nmMessageBox.ShowError(this, "Error applying project.\r\nIt is recommended to restart the IOSO application.\r\nPlease inform the developers\r\nError message: " + e.Message, "Internal Error");
                return false;
            }
            finally
            {
                nmProjInfoCls.FreezeNotifyEvents(false);
            }
        } // ApplyProjInfo () : bool

        // -----------------------------------------
    } // class nmMainCtl
} // namespace nmMain
