/*
 * Turns a project read from disk into a usable one and carries out the project verbs for the main
 * control. The container, XML and binary loaders each return null on failure. The container loader
 * first asks before reusing unpacked files, and all three show and log any exception. The version
 * patches move older projects to a shared-task model and ask whether incompatible tasks or studies
 * are split into separate project files, dropped or cleared. Pareto lists are read back from a
 * side file whose header types are limited by a binder, and they are rebuilt when the version,
 * counts or storage ID do not match. The save, delete, print and close verbs work on m_ProjInfo
 * and m_sProjFileNameCurrent, and the recent-projects list lives in m_strOldOpenPrjcts and is
 * passed to RegSaveSettingsReopenFileList.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Net.Http;
using System.Drawing;
using System.Collections.Generic;
using System.ServiceModel ;
using Microsoft.Win32;
using Newtonsoft.Json;

using nmWinControls;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using nmProjSettings;
using nmProjSettings.plm;
using nmMUI;
using nmNetworkTools;
using nmShared2;
using iosoLog;
using static nmMUI.nmMUISupport;

namespace nmMain
{
    public partial class nmMainCtl : UserControl
    {
        #region Patches after Version Update

        /// <summary>
        /// Runs only while bOk is true and the internal version is below 145. The first task
        /// becomes the shared task and every later task is compared with it. Mismatching tasks are
        /// split off or removed after a Yes/No/Cancel prompt, and every parametric study is then
        /// rebuilt from the shared task. Cancel on either prompt sets bOk to false. The returned
        /// value always equals the final bOk.
        /// </summary>
        bool ApplyProjInfo_PATCH_After_2025_11_10(nmProjInfoCls projInfo, ref bool bOk)
        {
            if (bOk && projInfo.InternalVersion < 145)
            {
                // Patch for projects with version 144

                if (projInfo.Tasks.Count > 0)
                {
                    nmTaskInfo task1 = projInfo.Tasks[0];

                    // Modification of old version project to adaptation for tasks sys-tem model.

                    projInfo.InitSharedTask(task1);

                    // Maps each mismatching task to a code: 1 for a non-constant input formula, 2
                    // for a different synthetic count, 3 for a synthetic name, 4 for a synthetic
                    // formula. Each later check runs only when no code is recorded yet, so a task
                    // gets one entry and Add never meets a duplicate key.
                    var diffs = new Dictionary<nmTaskInfo, int>();

                    // Starts at 1 because index 0 is task1, the reference every other task is
                    // measured against.
                    for (int q = 1; q < projInfo.Tasks.Count; q++)
                    {
                        nmTaskInfo task = projInfo.Tasks[q];
                        // Inputs are matched by position: the p-th input of task is compared with
                        // the p-th input of task1, and constant inputs are skipped. The comparison
                        // ignores case, so "x+1" and "X+1" count as equal.
                        for (int p = 0; p < task1.InParams.Count; p++)
                        {
                            nmInTaskParamInfo p1 = task1.InParams.Item(p);
                            if (p1.Type != nmInTaskParamType.Constant)
                            {
                                nmInTaskParamInfo p2 = task.InParams.Item(p);
                                if (!p1.Formula.Equals(p2.Formula, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    diffs.Add(task, 1);
                                    break;
                                }
                            }
                        }
                        // 2. Проверка синтетических параметров (метод 2) и 3 (метод 3 - имя) и 4 (формула)
                        if (!diffs.ContainsKey(task))
                        {
                            // The counts are compared before the element loop so that loop can
                            // index both synthetic lists with the same position.
                            if (task1.SyntheticParams.Count != task.SyntheticParams.Count)
                            {
                                diffs.Add(task, 2);
                            }
                        }
                        if (!diffs.ContainsKey(task))
                        {
                            // IDs are copied only up to the first name or formula mismatch. A task
                            // that stops early is in diffs, and every branch of the prompt except
                            // Cancel removes it from the project.
                            for (int p = 0; p < task1.SyntheticParams.Count; p++)
                            {
                                nmSyntheticTaskParamInfo s1 = task1.SyntheticParams.Item(p);
                                nmSyntheticTaskParamInfo s2 = task.SyntheticParams.Item(p);

                                if (!s1.Name.Equals(s2.Name, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    diffs.Add(task, 3);
                                    break;
                                }
                                if (!s1.Formula.Equals(s2.Formula, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    diffs.Add(task, 4);
                                    break;
                                }
                                //Очень важно установить ID точки соответствующим (что бы был один и тот же объект), что бы можно было на его основе построить фильтры
                                s2.ID = s1.ID;
                            }
                        }
                    }
                    // The prompt appears only when at least one task differs. Projects whose tasks
                    // all match go straight on to the study rebuild.
                    if (diffs.Count > 0)
                    {
                        AddToLog(string.Format("WARNING! Найдены несоответствия в {0} задачах (по формулам зависимых, по кол-ву синтетиков, именам синтетиков, формулам синтетиков - код несоответствия говорит об этом).", diffs.Count));
                        string sMessage = string.Format(
                        
                          "Теперь формулы и синтетики будут общими для всего проекта и появятся в параметрии.\r\nОбнаружено {0} задач, где не совпадают формулы или синтетики. Выберите:\r\n\r\n   - 'Да', чтобы создать копию проекта для каждой несовместимой задачи. Файлы будут сохранены в каталоге текущего проекта и получат имена '{1}_Task_N' (где N - номер задачи в старом проекте);\r\n\r\n   - 'Нет', чтобы удалить несовместимые задачи;\r\n\r\n   - 'Отмена', чтобы отказаться от загрузки проекта.", diffs.Count, Path.GetFileNameWithoutExtension(projInfo.ProjFilePath));
                        string sCaption = "Конвертация проекта в новый формат";
                        DialogResult answer = nmMessageBox.ShowQuestionYesNoCancel(this, sMessage, sCaption, MessageBoxDefaultButton.Button1);
                        switch (answer)
                        {
                            // All copies are saved in a first pass while every mismatching task is
                            // still in the list, so IndexOf finds each one. Removal follows in a
                            // separate pass.
                            case DialogResult.Yes:
                                foreach (KeyValuePair<nmTaskInfo, int> item in diffs)
                                {
                                    //Копия проекта для каждой не совместимой задачи.
                                    projInfo.SaveNewProjByTask(projInfo.Tasks.IndexOf(item.Key));
                                }

                                foreach (KeyValuePair<nmTaskInfo, int> item in diffs)
                                {
                                    projInfo.TaskRemove(item.Key);
                                }
                                break;
                            // Only the tasks recorded in diffs are removed. Tasks that matched
                            // task1 stay in the project.
                            case DialogResult.No:
                                //Удаление всех задач, кроме первой
                                foreach (KeyValuePair<nmTaskInfo, int> item in diffs)
                                {
                                    projInfo.TaskRemove(item.Key);
                                }
                                break;
                            // Any answer other than Yes or No, including closing the dialog, sets
                            // bOk to false. That skips the study rebuild below.
                            default:
                                bOk = false;
                                break;
                        }
                        // Runs after every branch, so task1 is the selected task even after
                        // removals or a cancel.
                        projInfo.Tasks.SelectedTask = task1;
                    }

                    if (bOk)
                    {
                        //Аплаем синтетики во все фильтры
                        if (task1.SyntheticParams != null && task1.SyntheticParams.Count > 0)
                        {
                            // Each study with a non-empty filter gets a copy of task1's filter
                            // setting for every synthetic. This indexes task1.Filter by the
                            // synthetic ID, so an entry must exist for each ID.
                            foreach (nmParametricTask par in projInfo.ParamStudioTasks)
                            {
                                if (par.ParamStudioProtocolFilter.m_FilterSettings != null && par.ParamStudioProtocolFilter.m_FilterSettings.Count > 0)
                                {
                                    foreach (nmSyntheticTaskParamInfo syntPar in task1.SyntheticParams)
                                    {
                                        nmFilterParamSetting set = task1.Filter.m_FilterSettings[syntPar.ID].CreateCopy();
                                        //Далее этот параметр может быть перемещен. Поэтому копируем его вместо того, что бы дадить порнОссылки!
                                        par.ParamStudioProtocolFilter.m_FilterSettings.Add(set);
                                    }
                                }
                            }
                        }

                        // Проверка на формулы, в случае если есть точки с несовместимыми формулами,
                        // то тогда лучше делать копии параметрии
                        bool areThereFormulas = false;
                        // Stops at the first input of the shared task whose formula isProjFormula
                        // accepts. Later steps only need to know whether any formula exists.
                        foreach(nmInTaskParamInfo paridx in projInfo.SharedSynchronizedTask.InParams)
                        {
                            if(projInfo.isFormula(paridx.Formula))
                            {
                                areThereFormulas = true;
                                break;
                            }
                        }

                        if (areThereFormulas)
                        {
                            List<nmParametricTask> notCompatibleFormula = new List<nmParametricTask>();

                            // Studies with the ID 0xFFFFFFFCu are skipped. A study is added once
                            // for each point that is fully calculated or abnormal, so the same
                            // study can appear in the list several times.
                            foreach (nmParametricTask par in projInfo.ParamStudioTasks)
                            {
                                if(par.ID == 0xFFFFFFFCu) { continue; }
                                foreach (nmProtocolPoint p in par.ParamStudioProtocol)
                                {
                                    if (p.bFullCalculatedPoint || p.IsAbnormal(false) != nmProtocolPoint.State.Undefined)
                                    {
                                        notCompatibleFormula.Add(par);
                                    }
                                }
                            }

                            // On Yes, one project copy holding all studies is saved before the
                            // listed outputs are cleared. On No, the outputs are cleared and the
                            // protocols are force-synchronized. On Cancel, bOk is set to false.
                            if (notCompatibleFormula.Count > 0)
                            {
                                AddToLog($"WARNING! Формулы для входных параметров не совместимы со старыми протоколами параметрии.");
                                string sMessage = $"Формулы для входных параметров не совместимы со старыми протоколами параметрии. Выберите:" +
                                    $"\r\n\r\n- 'Да', чтобы создать копию проекта для всех заданий параметрии. Файл будет сохранен в каталоге текущего проекта и получит имя '{Path.GetFileNameWithoutExtension(projInfo.ProjFilePath)}_ParamStudies';" +
                                    $"\r\n\r\n- 'Нет', чтобы очистить значениия выходных параметров;" +
                                    $"\r\n\r\n- 'Отмена', чтобы отказаться от загрузки проекта.";
                                string sCaption = "Конвертация проекта в новый формат";
                                DialogResult answer = nmMessageBox.ShowQuestionYesNoCancel(this, sMessage, sCaption, MessageBoxDefaultButton.Button1);
                                switch (answer)
                                {
                                    case DialogResult.Yes:
                                        {
                                            projInfo.SaveNewProjByStudies();
                                            foreach (nmParametricTask task in notCompatibleFormula)
                                            {
                                                //null что бы не тронулся исходный проект.
                                                task.ClearOutputs(null);
                                            }
                                            break;
                                        }
                                    case DialogResult.No:
                                        {
                                            foreach (nmParametricTask task in notCompatibleFormula)
                                            {
                                                //null что бы не тронулся исходный проект.
                                                task.ClearOutputs(null);
                                            }
                                            projInfo.ForceSynchronizeParametricProtocols();
                                            break;
                                        }
                                    default:
                                        bOk = false;
                                        break;
                                }
                            }
                        }

                        // Runs for every study, including the skipped ID. It also runs when the
                        // second prompt set bOk to false, because the enclosing check was made
                        // before that prompt. Each study gets its own copy of the shared task, so
                        // later edits to one study do not reach the others.
                        foreach (nmParametricTask par in projInfo.ParamStudioTasks)
                        {
                            par.Task = projInfo.SharedSynchronizedTask.CreateCopy(false);
                            foreach (nmInTaskParamInfo p in par.Task.InParams)
                            {
                                //Эта функция корректирует тип параметра, если он являестя формулой, на татипа формула. Сейчас у параллельных задач устанавливается тип нечто - при копировании объектов от задач.
                                projInfo.CorrectInParamTypeToFormulaParametricStudy(p, p);
                            }
                            // Dependents are recalculated only after the input types are
                            // corrected, so formula inputs are evaluated with their corrected
                            // type.
                            par.CalcDependents(projInfo);
                        }
                        // Synthetics are recalculated once, after every study holds its new task
                        // copy.
                        projInfo.RecalcSyntethics();
                    }
                }
            }
            return bOk;
        }
        /// <summary>
        /// Applies only below internal version 151. When the current parametric task ID is
        /// 0xFFFFFFFDu and differs from idOldCurrentMainParamTask, the current study switches back
        /// to the old main one. Otherwise nothing changes and bOk is returned as given.
        /// </summary>
        bool ApplyProjInfo_PATCH_After_2026_06_05(nmProjInfoCls projInfo, ref bool bOk)
        {
            if (bOk && projInfo.InternalVersion < 151)
            {
                // Исправление старой ошибки. Несовместимы задачи (например, последнее и исходное состояние), и задачи параметрии
                //  для метода - для контроля числовых кривых.
                if (0xFFFFFFFDu == projInfo.idCurrentParamTask && projInfo.idCurrentParamTask != projInfo.idOldCurrentMainParamTask)
                {
                    projInfo.SetCurrentParametricStudy(projInfo.idOldCurrentMainParamTask);
                }
            }
            return bOk;
        }

        #endregion

        //Нельзя удалять, иначе будут проблемы с кранашами, которые сделаны с отладчиком. Привязаны по хешу метода проверки.
        static void CheckAndPatchPointCrashIncident(nmProjInfoCls projInfo, nmProtocolPoint p, bool isTask)
        {
            // Touches only points whose state is not Undefined. A missing crash record is created.
            // A FailureTime with zero ticks, the default DateTime, is replaced by the point's
            // calculation time; this matters for existing records, because a new record already
            // carries that time.
            if (p.IsAbnormal(isTask) != nmProtocolPoint.State.Undefined)
            {
                if (p.Crash == null)
                {
                    InitCrashUnknownPoint(projInfo, p, null);
                }
                if (p.Crash.FailureTime.Ticks == 0)
                {
                    p.Crash.FailureTime = p.CalcDateTime;
                }
            }
        }

        //Нельзя удалять, иначе будут проблемы с кранашами, которые сделаны с отладчиком. Привязаны по хешу метода проверки.
        static void InitCrashUnknownPoint(nmProjInfoCls projInfo, nmProtocolPoint p, string taskName)
        {
            // Always replaces any crash record the point already had. It looks for an info entry
            // with index 0 and the given task name. When none exists, it appends an unchecked
            // entry with the unspecified-error caption and message. For example, with an empty
            // info list the new entry lands at index 0 and InfoIndex becomes 0.
            p.Crash = new nmCrashIncident();
            nmCrashInfo crash = projInfo.CrashInfoSettings.InfoList.Item(0, null, null, null, null, null, taskName);
            if (crash == null)
            {
                crash = new nmCrashInfo(0, csUnspecifiedErrCaption, csUnspecifiedErrMsg, null, null, null, null, taskName);
                crash.Checked = false;
                projInfo.CrashInfoSettings.InfoList.Add(crash);
            }
            p.Crash.InfoIndex = projInfo.CrashInfoSettings.InfoList.IndexOf(crash);
            p.Crash.FailureTime = p.CalcDateTime;
        }

        #region PLM

        static void ApplyToPlmActiveDlg(nmProjInfoCls projInfo)
        {
            // Each PLM value is copied only when its key is present; a missing key leaves the
            // dialog's current value. A stored value of a different type makes the cast throw. The
            // project is bound last, so the dialog loads with these values already set.
            if (SharedData.Properties.ContainsKey(SharedData.Property_PlmType))
            {
                PlmTableDlg.ActiveDialog.PlmType = (PlmTypes)SharedData.Properties[SharedData.Property_PlmType];
            }
            if (SharedData.Properties.ContainsKey(SharedData.Property_PlmPath))
            {
                PlmTableDlg.ActiveDialog.PlmPath = (string)SharedData.Properties[SharedData.Property_PlmPath];
            }
            if (SharedData.Properties.ContainsKey(SharedData.Property_PlmRetPath))
            {
                PlmTableDlg.ActiveDialog.PlmRetPath = (string)SharedData.Properties[SharedData.Property_PlmRetPath];
            }
            PlmActiveDlgSetProjInfo(projInfo);
        }

        /// <summary>
        /// После присвоения должно отрабатывать событие на ProjInfo
        /// </summary>
        /// <param name="projInfo"></param>
        static void PlmActiveDlgSetProjInfo(nmProjInfoCls projInfo)
        {
            // Assignment comes before LoadFromProjInfo, so the load reads the newly assigned
            // project rather than the previous one.
            PlmTableDlg.ActiveDialog.ProjInfo = projInfo;
            PlmTableDlg.ActiveDialog.LoadFromProjInfo();
        }

        #endregion

        /// <summary>
        /// Does nothing when pathOld is missing. Otherwise any file at pathNew is deleted and the
        /// target folder is created before the move. Every exception is logged and swallowed, so
        /// the caller gets no signal that the move failed.
        /// </summary>
        private void MoveExistingFile(string pathOld, string pathNew)
        {
            try
            {
                if (File.Exists(pathOld))
                {
                    if (File.Exists(pathNew)) File.Delete(pathNew);
                    string pathDir = Path.GetDirectoryName(pathNew);
                    if (!Directory.Exists(pathDir))
                    {
                        nmPath.DirectoryCreate(pathDir);
                    }
                    nmPath.FileMove(pathOld, pathNew);
                }
            }
            catch (Exception ex)
            {
                AddToLog("MoveExistingFile", ex, true);
            }
        }

        #region Загрузка проектного файла

        /// <summary>
        /// Outside PLM, derives the names the container will unpack to. For "w\proj.opmx", the
        /// folder is "w", the project file is "w\proj" plus nmMainCtlExtens, and the model folder
        /// is "w\proj\Models". The project file is locked before the overwrite prompt, so a copy
        /// open elsewhere is refused without asking. Any refusal or cancel returns null.
        /// </summary>
        private nmProjInfoCls LoadProjInfoFromOpmxFile(string sFileName)
        {
            try
            {
                AddToLog("LoadProjInfoFromOpmxFile\r\n" + sFileName);

                //В PLM реализована собственная логика, при совпадении имен файлы перезатираются.
                //Возможно проверка которая проверяет существование файлов и каталогов тоже не зависимая.
                //В PLM папка с состоянием проекта всегда будет стираться.
                if (!SharedData.IsPlm)
                {
                    AddToLog("!SharedData.IsPlm");
                    string sNewFileFolder = Path.GetDirectoryName(sFileName);
                    string sNewRootFilePath = Path.GetFileNameWithoutExtension(sFileName);
                    string sNewProjFileName = Path.Combine(sNewFileFolder, sNewRootFilePath) + nmMainCtlExtens;//+ проектный файл
                    string sNewFileDir = Path.Combine(Path.Combine(sNewFileFolder, sNewRootFilePath), "Models");//+ каталоги files и models и вторые файлы
                    // The safe-files folder comes from lornetroPath and is checked separately, so
                    // the user may be asked up to three times before anything is unpacked.
                    string sNewSafeFileDir = lornetroPath.GetSafeFilesRootDirectoryStoredPath(sFileName);

                    if (File.Exists(sNewProjFileName))
                    {
                        //Запрет, что бы файлы не перетирались, при открытые в других приложениях.
                        if (!nmProjInfoCls.LockSource(sNewProjFileName))
                        {
                            nmMessageBox.ShowWarning(this,
                                "Проект из этого opmx-контейнера в данный момент открыт в другом приложении.\r\nНеобходимо его закрыть там, чтобы открыть здесь.\r\nИли сделайте копию opmx-контейнера с другим именем и откройте его.");
                            return null;
                        }

                        if (DialogResult.OK !=
                            nmMessageBox.ShowWarningOkCancel(this,
                            "Уже существует файл \"" + sNewProjFileName + "\".\r\n" +
                            "Перезаписать его?\r\n" +
                            "Это действие нельзя отменить.",
                            "Развертывание opmx-контейнера"))
                        {
                            return null;
                        }
                    }
                    if (Directory.Exists(sNewFileDir))
                    {
                        if (DialogResult.OK !=
                            nmMessageBox.ShowWarningOkCancel(this,
                            "Уже существует каталог: \"" + sNewFileDir + "\".\r\n" +
                            "Использовать его для выгрузки содержимого контейнера?\r\n" +
                            "Это действие нельзя отменить.",
                            "Развертывание opmx-контейнера"))
                        {
                            return null;
                        }
                    }
                    if (Directory.Exists(sNewSafeFileDir))
                    {
                        if (DialogResult.OK !=
                            nmMessageBox.ShowWarningOkCancel(this,
                            "Уже существует каталог: \"" + sNewSafeFileDir + "\".\r\n" +
                            "Использовать его для выгрузки из контейнера сохраняемых файлов моделей?\r\n" +
                            "Это действие нельзя отменить.",
                            "Развертывание opmx-контейнера"))
                        {
                            return null;
                        }
                    }
                }

                // Loads the same runtime, crash, timeline, parameter, metadata, online, chart-grid
                // and network-message flags as the XML loader.
                return nmProjInfoCls.LoadFromOpmxFile(
                    sFileName,
                    nmProjInfoCls.XmlStorageFlags.LoadRuntime | nmProjInfoCls.XmlStorageFlags.LoadCrashInfo |
                    nmProjInfoCls.XmlStorageFlags.LoadTimeLine | nmProjInfoCls.XmlStorageFlags.LoadRuntimeParams |
                    nmProjInfoCls.XmlStorageFlags.LoadMetaData | nmProjInfoCls.XmlStorageFlags.LoadOnlineSettings |
                    nmProjInfoCls.XmlStorageFlags.LoadGraphChartGrid | nmProjInfoCls.XmlStorageFlags.LoadNetMessages,
                    //Загружаем всегда проект в существующие каталоги.
                    true, true);
            }
            catch (Exception ex)
            {
                // Any exception, including one thrown by the container load itself, is shown to
                // the user, logged and turned into a null result.
                nmMessageBox.Show(this, nmMainCtlOpenPrjFileErr + ex.Message + "\"",
                    nmMainCtlReadPrjCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                AddToLog(nmMainCtlOpenPrjFileErr + ex.Message + "\"", ex, true);
                return null;
            }
        }

        /// <summary>
        /// Has no lock or overwrite checks. The XML is read into a new nmProjInfoCls with the same
        /// flag set as the container load, and any exception is shown, logged and mapped to null.
        /// </summary>
        private nmProjInfoCls LoadProjInfoFromPxmlFile(string sFileName)
        {
            try
            {
                return new nmProjInfoCls().LoadFromXmlFile(sFileName, nmProjInfoCls.XmlStorageFlags.LoadRuntime
                    | nmProjInfoCls.XmlStorageFlags.LoadCrashInfo
                    | nmProjInfoCls.XmlStorageFlags.LoadTimeLine
                    | nmProjInfoCls.XmlStorageFlags.LoadRuntimeParams
                    | nmProjInfoCls.XmlStorageFlags.LoadMetaData
                    | nmProjInfoCls.XmlStorageFlags.LoadOnlineSettings
                    | nmProjInfoCls.XmlStorageFlags.LoadGraphChartGrid
                    | nmProjInfoCls.XmlStorageFlags.LoadNetMessages);
            }
            catch (Exception ex)
            {
                nmMessageBox.Show(this, nmMainCtlOpenPrjFileErr + ex.Message + "\"",
                    nmMainCtlReadPrjCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                AddToLog(nmMainCtlOpenPrjFileErr + ex.Message + "\"", ex, true);
                return null;
            }
        }

        /// <summary>
        /// Passes no storage flags. Errors are handled like the other loaders: shown, logged, and
        /// null returned.
        /// </summary>
        private nmProjInfoCls LoadProjInfoFromBinaryFile(string sFileName)
        {
            try
            {
                return nmProjInfoCls.LoadFromBinaryFile(sFileName);
            }
            catch (Exception ex)
            {
                nmMessageBox.Show(this, nmMainCtlOpenPrjFileErr + ex.Message + "\"",
                    nmMainCtlReadPrjCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                AddToLog(nmMainCtlOpenPrjFileErr + ex.Message + "\"", ex, true);
                return null;
            }
        }

        #endregion

        /// <summary>
        /// Restricts the binary header to the version (the enum, or the int the writer stores) and
        /// string; any other type throws SerializationException. Both header reads in
        /// LoadParetoDynamicLists catch that exception and fall back to rebuilding the lists.
        /// </summary>
        sealed class ParetoHeaderBinder : System.Runtime.Serialization.SerializationBinder
        {
            /// <summary>
            /// Matches on the type name only and ignores assemblyName. This lets the header's enum,
            /// int or string resolve, and any other type fails the read.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(nmVersionConst.InternalVersions).FullName)
                    return typeof(nmVersionConst.InternalVersions);
                if (typeName == typeof(int).FullName)
                    return typeof(int);
                if (typeName == typeof(string).FullName)
                    return typeof(string);
                throw new System.Runtime.Serialization.SerializationException("Unexpected type in pareto file header: " + typeName);
            }
        }

        /// <summary>
        /// Reads fileName in order: a version header, then one Pareto list per task in project
        /// order, then a storage ID for newer versions. Any failure sets the version to 0, which
        /// means every list is rebuilt. Returns false only when a rebuild fails or the progress
        /// dialog is not confirmed. needForceSetDirty is set only when lists are rebuilt.
        /// </summary>
        public bool LoadParetoDynamicLists(string fileName, ref bool needForceSetDirty)
        {
            // 0 is the "no usable file" marker. It stays 0 when the file is missing, and every
            // failed check below sets it back to 0.
            nmVersionConst.InternalVersions NetwkFileVersion = 0;
            Stream stream = null;

            if (File.Exists(fileName))
            {
                stream = File.OpenRead(fileName);
                try
                {
                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter f = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    f.Binder = new ParetoHeaderBinder();
                    NetwkFileVersion = (nmVersionConst.InternalVersions)f.Deserialize(stream);
                }
                catch (Exception ex)
                {
                    AddToLog("LoadParetoDynamicLists - intrernalProjectVersion deserialize error!", ex, true);
                }
                // Headers older than the named threshold version, and failed header reads, are
                // treated as unusable and force a rebuild.
                if (NetwkFileVersion < nmVersionConst.InternalVersions.InternalVersion_2016_05_25)
                    NetwkFileVersion = 0;
                if (NetwkFileVersion != 0)
                {
                    foreach (nmTaskInfo task in m_ProjInfo.Tasks)
                    {
                        // All lists share one stream, so each task's list must be read in the same
                        // task order the writer used.
                        task.ParetoDynamicList = iosoParetoList.Load(stream, task);
                        if (task.ParetoDynamicList == null)
                        {
                            AddToLogAssertIf("WARNING! LoadParetoDynamicLists. Не загрузился из существующего файла:\r\n" + fileName + 
                                "\r\nЭто нормально, если файл удален или проект совсем старый. Точки Парето будут пересчитаны.", true);
                            NetwkFileVersion = 0;
                            break;
                        }
                        if (task.CalcProtocol != null)
                        {
                            //Если кол-во точек Парето не соотвествует кол-ву итераций расчета, то возвращаем false
                            if ((task.CalcProtocol.Count > 0
                                && task.ParetoDynamicList.Count != task.CalcProtocol[task.CalcProtocol.Count - 1].IterationIndex)
                                || (task.CalcProtocol.Count == 0 && task.ParetoDynamicList.Count > 0))
                            {
                                int calcEndIndex = task.CalcProtocol.Count > 0 ? task.CalcProtocol[task.CalcProtocol.Count - 1].IterationIndex : 0;
                                AddToLogAssert($"LoadParetoDynamicLists. Кол-во точек Парето ({task.ParetoDynamicList.Count}) не соответствует кол-ву итераций в протоколе ({calcEndIndex})." +
                                    "Файл-источник:\r\n" + fileName + "\r\nТочки Парето будут пересчитаны.");
                                NetwkFileVersion = 0;
                                break;
                            }
                        }
                    }
                }
                // Skipped when an earlier check already set the version to 0. The lists loaded
                // before that point are replaced by the rebuild below.
                if (NetwkFileVersion >= nmVersionConst.InternalVersions.InternalVersion_2023_12_25)
                {
                    //Проверка на то, что основой проект совпадает с ParetoList
                    string projId = null;
                    try
                    {
                        var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                        formatter.Binder = new ParetoHeaderBinder();
                        projId = (string)formatter.Deserialize(stream);
                    }
                    catch { NetwkFileVersion = 0; }
                    // A failed read leaves projId null, and that null also fails the comparison. A
                    // list saved for another storage ID is never reused.
                    if (projId != m_ProjInfo.CurrentStorageID)
                    {
                        NetwkFileVersion = 0;
                    }
                    if (NetwkFileVersion == 0)
                    {
                        foreach (nmTaskInfo task in m_ProjInfo.Tasks)
                        {
                            task.ParetoDynamicList = new iosoParetoList(task);
                        }
                    }
                }

                // The stream is closed here only after all reads. An exception thrown by
                // iosoParetoList.Load is not caught in this method.
                stream.Close();
            }

            // Reached when the file is missing or any check failed. Otherwise the loaded lists are
            // kept and true is returned.
            if (NetwkFileVersion == 0)
            {
                // Under hidden external management no dialog is shown; false is returned when any
                // Collect fails. Otherwise, or if the project has no tasks, execution falls through to true.
                if (lornetroExternalManagement.Started && !lornetroExternalManagement.Visible)
                {
                    foreach (nmTaskInfo task in m_ProjInfo.Tasks)
                    {
                        // Set before Collect runs, so it is true even when Collect fails and false
                        // is returned.
                        needForceSetDirty = true;

                        task.ParetoDynamicList = new iosoParetoList(task);
                        var rslt = task.ParetoDynamicList.Collect();
                        if (!rslt)
                            return rslt;
                    }
                }
                else
                {
                    // Диалог построения фронта парето.
                    using (dlgParetoListBuildProgress resetProgressDlg = new dlgParetoListBuildProgress())
                    {
                        // The dialog gets the current project. Only an OK result marks the project
                        // dirty and counts as success.
                        resetProgressDlg.ProjInfo = m_ProjInfo;
                        var balue = resetProgressDlg.ShowDialog(this) == DialogResult.OK;
                        if (balue)
                            needForceSetDirty = true;
                        return balue;
                    }
                }
            }
            return true;
        }
        
        /// <summary>
        /// Puts the new path first, then up to three earlier distinct non-empty entries, and saves
        /// the result. With old ["b","a","c","d"], opening "a" gives ["a","b","c","d"], and opening
        /// "e" gives ["e","b","a","c"]. The comparison is case-sensitive, and m_strOldOpenPrjcts
        /// needs at least four entries.
        /// </summary>
        private void UpdateFileReopenProjList(string newProjFilePath)
        {
            if (string.IsNullOrEmpty(newProjFilePath))
            {
                return;
            }
            string[] aNewOpenPrjcts = new string[4] {"", "", "", ""};
            aNewOpenPrjcts[0] = newProjFilePath;
            int newOpenPrjctsIndex = 1;
            for (int q = 0; q < 4; q++)
            {
                if (m_strOldOpenPrjcts[q] != newProjFilePath && m_strOldOpenPrjcts[q] != "")
                {
                    aNewOpenPrjcts[newOpenPrjctsIndex] = m_strOldOpenPrjcts[q];
                    newOpenPrjctsIndex++;
                }
                if (newOpenPrjctsIndex >= 4)
                {
                    break;
                }
            }
            m_strOldOpenPrjcts = aNewOpenPrjcts;
            RegSaveSettingsReopenFileList(_regKey);
        }

        /// <summary>
        /// Returns the first task in PreReworkMode. Returns null when there is no project, no task
        /// list, no tasks, or no task in that mode.
        /// </summary>
        private nmTaskInfo CheckModifyStatusToPresent()
        {
            if (m_ProjInfo == null || m_ProjInfo.Tasks == null || m_ProjInfo.Tasks.Count == 0)
            {
                return null;
            }
            foreach (nmTaskInfo task in m_ProjInfo.Tasks)
            {
                if (task.PreReworkMode)
                {
                    return task;
                }
            }
            return null;
        }

        #region ProjVerbs

        protected bool DoVerbProjClose(bool bSuspendQuest)
        {
            return ProjClose(nmMainCtlCloseCaption, bSuspendQuest);
        }

        /// <summary>
        /// The file name is captured before ProjClose because closing clears it. Safe files are
        /// deleted first, then the project closes without a question, then the project file and the
        /// Pareto, backup and autosave files derived from its name are deleted. Any exception is
        /// logged and gives false; files deleted before the failure stay deleted.
        /// </summary>
        protected bool DoVerbProjDelete()
        {
            if (DialogResult.OK !=
                nmMessageBox.ShowWarning(nmMainCtlDeleteText,
                nmMainCtlDeleteCaption, MessageBoxButtons.OKCancel))
            {
                return false;
            }

            try
            {
                string sProjFileName = m_sProjFileNameCurrent; // по закрытию будет = ""

                nmModelSafeFileInfo.DeleteWorkSafeFiles();
                nmModelSafeFileInfo.DeleteSafeFiles(nmModelSafeFileInfo.GetRootDirectoryStoredPath());

                ProjClose(null, true);    // файл проекта уже был закрыт при загрузке из файла

                if (File.Exists(sProjFileName)) File.Delete(sProjFileName);

                string sParetoFileName = nmProjInfoCls.GetParetoFilePath(sProjFileName);
                if (File.Exists(sParetoFileName)) File.Delete(sParetoFileName);

                string sBackupFileName = nmProjInfoCls.GetBackupFilePath(sProjFileName);
                if (File.Exists(sBackupFileName)) File.Delete(sBackupFileName);
                
                string sAutosaveFileName = nmProjInfoCls.GetAutosaveFilePath(sProjFileName);
                if (File.Exists(sAutosaveFileName)) File.Delete(sAutosaveFileName);
            }
            catch (Exception e)
            {
                AddToLog("DoVerbProjDelete", e, true);
                return false;
            }
            return true;
        }

        /// <summary>
        /// A read-only app refuses to save. A normal save failure stops here, and outside PLM a
        /// successful save ends the verb. In PLM the project is also written as a container next to
        /// the project file, then copied over the exchange path. Because IsPlm is true at this
        /// point, the report argument is always null.
        /// </summary>
        protected bool DoVerbProjSave()
        {
            if (SharedData.ReadOnlyApp)
            {
                AddToLog($"{nameof(DoVerbProjSave)}. The project is open for reading only. Saving is not possible.");
                nmMessageBox.Show(nmMainCtlSaveReadonlyProhibited);
                return false;
            }

            if (!ProjSave(false, false))
            {
                return false;
            }

            if (!SharedData.IsPlm)
            {
                return true;
            }

            AddToLog($"{nameof(DoVerbProjSave)}. PLM. Save as opmx-container and copy it to PLM exchange data folder.");

            string plmOpmxFilePath = (string) SharedData.Properties[SharedData.Property_PlmOpmxPath];
            string saveFilePath = Path.Combine(Path.GetDirectoryName(m_ProjInfo.ProjFilePath), Path.GetFileNameWithoutExtension(m_ProjInfo.ProjFilePath)) + ".opmx";
            try
            {
                Bitmap projChartImage = GetProjChartImage();

                m_ProjInfo.SaveToOpmxFile(this, saveFilePath,
                    nmProjInfoCls.XmlStorageFlags.LoadRuntime
                    | nmProjInfoCls.XmlStorageFlags.LoadCrashInfo
                    | nmProjInfoCls.XmlStorageFlags.LoadTimeLine
                    | nmProjInfoCls.XmlStorageFlags.LoadRuntimeParams
                    | nmProjInfoCls.XmlStorageFlags.LoadMetaData
                    | nmProjInfoCls.XmlStorageFlags.LoadOnlineSettings
                    | nmProjInfoCls.XmlStorageFlags.LoadGraphChartGrid
                    | nmProjInfoCls.XmlStorageFlags.LoadNetMessages,
                    m_ProjInfo.Models.ToArray(),
                    null,
                    projChartImage,
                    SharedData.IsPlm ? null : new PdfReporter(m_Log).CreateReportDocument(ProjInfo, projChartImage, null, null, null));
            }
            catch (Exception e)
            {
                // Failure to write the container is logged and shown, and the copy step is not
                // tried.
                string errorMessage = nmMainCtlPlmSaveToOpmxErr + saveFilePath;
                AddToLog(errorMessage, e, true);
                nmMessageBox.ShowError(errorMessage + "\r\n" + e.Message);
                return false;
            }
            try
            {
                // The third argument overwrites any container already at the exchange path.
                File.Copy(saveFilePath, plmOpmxFilePath, true);
            }
            catch (Exception e)
            {
                string errorMessage = nmMainCtlPlmCopyOpmxToDataExchangeFolderErr + plmOpmxFilePath;
                AddToLog(errorMessage, e, true);
                nmMessageBox.ShowError(errorMessage + "\r\n" + e.Message);
                return false;
            }

            return true;
        }

        private Bitmap GetProjChartImage()
        {
            return nmDetailCtl1.GetProjSettingsCtl.GetChartImage();
        }

        protected bool DoVerbProjSaveAs()
        {
            return ProjSave(true, false);
        }
        protected bool DoVerbProjPrint()
        {
            object oSavePane = m_ProjInfo.oCurrentGraph;
            // The grid is remembered only when it is a Control that is currently visible;
            // otherwise null is saved.
            object oSaveGrid = (m_ProjInfo.oCurrentGrid as Control) != null && (m_ProjInfo.oCurrentGrid as Control).Visible ? m_ProjInfo.oCurrentGrid : null;
            nmTaskSetting.nmTaskSettingCtl m_TaskSettingsCtl = (nmTaskSetting.nmTaskSettingCtl)nmDetailCtl1.ControlByIndex(nmNvgState.TaskSettings);
            using (nmPrintDlg dlg = new nmPrintDlg())
                using (nmPrintSupport.nmPrintDocument taskSettingDocument = m_TaskSettingsCtl.GetTaskSettingInPrintForm())
                    using (nmPrintSupport.nmPrintDocument projInfoDocument = GetProjSettingsDocument())
                    {
                        dlg.m_ProjInfo = m_ProjInfo;
                        dlg.TaskDocument = taskSettingDocument;
                        dlg.ProjSettingDocument = projInfoDocument;
                        // The saved graph and grid are put back after both print documents are
                        // built and before the dialog opens.
                        m_ProjInfo.oCurrentGraph = oSavePane;
                        m_ProjInfo.oCurrentGrid = oSaveGrid;
                        dlg.ShowPrintDlg(nmMUISupportForm.csProgramName, this);
                    }
            // After printing, the temporary settings grid is removed from pnlMain, disposed and
            // cleared. The field is null afterwards, so this cleanup runs once per grid.
            if (grdTmpPojSetting != null)
            {
                // ---------- просто скрыть грид ---------------
                pnlMain.Controls.Remove(grdTmpPojSetting);
                grdTmpPojSetting.Dispose();
                grdTmpPojSetting = null;
            }
            nmThreadHlpr.GCCollect();
            // Always returns false, whether or not anything was printed.
            return false;
        }
        #endregion
    }
}
