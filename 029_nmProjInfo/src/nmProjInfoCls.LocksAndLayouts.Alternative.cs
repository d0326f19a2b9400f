/*
 * Part of the project class that holds its process-wide static state and does four jobs. It fills
 * a protocol point's input and output arrays from a cache keyed by parameter ID, and it reorders a
 * model process's connections so the model's own connection comes first. It also keeps a
 * write-blocking lock on the project file in a static stream, which ReadOnlyProj, IsFileLocked and
 * IsLockedSource consult to decide whether the project or a target path can be written. Finally,
 * it defines a serializable tree of layout settings and, in DefaultProject, restores chart,
 * marker, font, agent and viewer settings from INI sections, with each reader falling back to the
 * object's current value.
 */
using iosoLog;
using nm;
using nmLocalization;
using nmLocalization.Procedures;
using nmMUI;
using nmNetworkTools;
using nmShared;
using nmShared2;
using nmWinControls;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using System.Xml.XPath;
using CalraTo.Integration.Model.Entities;
using nmxml = nmShared.nmXml;
using nmOptimizerLib;

namespace nmProjInfo
{
    public partial class nmProjInfoCls : InmSerializeHelperSite, System.Runtime.Serialization.ISerializable
    {
        [NonSerialized]
        public static ConnectionStatusTypes ConnectionStatus = ConnectionStatusTypes.Untested;
        [NonSerialized]
        public static nmProjInfoCls _activeProject = null;
        [NonSerialized]
        private static nmProjInfoCls _oldActiveProject = null;
        [NonSerialized]
        public static DefaultProject Default = new DefaultProject();
        public static XmlStorageFlags CurrentXmlStorageFlags = XmlStorageFlags.None;
        [NonSerialized]
        private static bool _ignoreDirty = false;
        [NonSerialized]
        private static DirtyFlags _dirty = DirtyFlags.Clean;
        private static object _lockObjectNotifyEvent = new object();
        private static int _frostNotifyEventCounter = 0;
        [NonSerialized]
        private static iosoLog.nmLog _log = null;
        [NonSerialized]
        private static FileStream _lockedProjFile = null;

        [NonSerialized]
        public static bool ProjClosing = false;

        /// <summary>
        /// Заполняет входные параметры для запуска инструмента (модели/задачи/процесса оптимизации/генерации оверлеев), 
        /// используя значение в проекте и переданный набор данных (cachedValues).
        /// </summary>
        /// <param name="point"></param>
        /// <param name="cachedValues">Кэш данных, с уникальным идентификатором параметра в качестве ключа.</param>
        public bool FillProtocolPointParams(nmProtocolPoint point, Dictionary<uint, object> cachedValues,
            bool useDefaults = true,  // ЗАМЕЧАНИЕ: этот параметр не подходит для запуска процесса оптимизации, генерации оверлеев, и любого другого процесса, который перемешивает параметры задачи.
            Dictionary<uint, int> paramIndexesByID = null,
            bool fillInParams = true, bool fillOutParams = true)
        {
            nmProjInfoCls proj = this;

            int ntstart = 0;
            int iter = 0;  // == paramIndexesByID.Count <=> counter of params
            // First pass handles inputs. iter counts only the in-params that get a slot, so it is
            // both the next InParams index and, at the end, the number of inputs.
            foreach (nmModelInfo mi in proj.Models)
            {
                // Чтобы обеспечить стабильность выполнения, 
                // при инициализации параметры берутся 
                // только из значений по умолчанию.
                if (useDefaults && 
                        mi.ModelTypeGuid != nmModelTypeGuides.PYTHONModel &&
                        mi.ModelTypeGuid != nmModelTypeGuides.IronPYTHONModel)
                {

                    // Метод использует ShowMessageBox для обработкин неожиданных событий.
                    proj.ReloadDefaultParamValues(mi);
                }

                foreach (nmDataFileInfo fileInfo in mi.InFiles)
                foreach (nmFileParamInfo prm in fileInfo.Params)
                {
                    // Паралелльные вычисления не должны изменять проект (в движке доступа к параметра модели).
                    // Такие параметры, как тип трансфера и текстовые параметры, 
                    // неизменяемы, поэтому они не должны заполняться неактуальными значениями. 
                    if (nmFileParamType.Transfer == prm.Type ||
                        prm.Format.FormatType == nmFileParamFormatType.String)
                    {
                        continue;
                    }

                    // A missing ID gets the parameter's default, written back into cachedValues,
                    // so the caller's cache is changed. Without useDefaults, a gap means the cache
                    // and the project disagree, and the fill is abandoned.
                    if (!cachedValues.ContainsKey(prm.ID))
                    {
                        if (useDefaults)
                            cachedValues.Add(prm.ID, nmConverter.DefaultToCellValue(prm.defaultValue));
                        else
                        {
                            AddToLogAssert("FillProtocolPointParams. Заполнены не все параметры");
                            // Заполнены не все параметры. Сбой синхронизации.
                            nmMessageBox.ShowError("Заполнены не все параметры");
                            return false;
                        }
                    }

                    // A cached null stops the fill with an error naming the parameter and model;
                    // slots filled before this point keep their new values.
                    if (cachedValues[prm.ID] == null)
                    { 
                        var err_msg = string.Format(nmMUISupportForm.nmProjSettings_iosoModelLinksWithBtnsCtl_Calculate_modelLinks_ValueNotFound_ErrMsg, prm.Name, mi.Name);
                        AddToLogAssert("FillProtocolPointParams: " + err_msg);
                        nmMessageBox.ShowError(err_msg, nmMUISupportForm.nmProjSettings_iosoModelLinksWithBtnsCtl_Calculate_Prepare_ErrCaption);
                        return false;
                    }

                    if (fillInParams)
                        point.InParams[iter] = cachedValues[prm.ID];

                    // Dictionary.Add throws on an existing key, so paramIndexesByID must not
                    // already hold these IDs and each ID may occur only once across all models.
                    if (paramIndexesByID != null)
                        paramIndexesByID.Add(prm.ID, iter);

                    ++iter;
                }
            }
            // Precedence groups this as (array present and its length differs from iter) or (array
            // missing while in-params were counted).
            AddToLogAssertIf("ASSERT! Рассинхронизация. Кол-во " +
                             "in-параметров в точке протокола не совпадает с кол-вом in-параметров в проекте " +
                             "(трансферы и текстовые исключаются).", point.InParams != null && point.InParams.Length != iter || point.InParams == null && iter > 0);

            // Second pass handles outputs. Unlike inputs, transfer and string params are not
            // skipped, and ntstart advances for every out-param even when its ID is not cached,
            // leaving that slot untouched. Example: with 3 in-params and out-params A, B where
            // only B is cached, B is written to OutParams[1] and indexed as 1 + 3 = 4.
            ntstart = 0;
            foreach (nmModelInfo mi in proj.Models) {
                foreach (nmDataFileInfo fileInfo in mi.OutFiles) {
                    foreach (nmFileParamInfo prm in fileInfo.Params) {
                        if (cachedValues.ContainsKey(prm.ID)) {
                            if (fillOutParams)
                                point.OutParams[ntstart] = cachedValues[prm.ID];

                            if (paramIndexesByID != null)
                                paramIndexesByID.Add(prm.ID, ntstart + iter);
                        }
                        ntstart++;
                    }
                }
            }

            // Reaching here means every counted in-param had a non-null value; out-params absent
            // from the cache do not cause failure.
            return true;
        }

        /// <summary>
        /// Makes the model's own connection the first entry of mp.Connections. The model is found
        /// by mp.RefID, and its connectionSettingsUID is the key of that base connection. A missing
        /// base connection is created unchecked, taken from loadedConnections when that holds the
        /// UID, otherwise filled by RestoreConnection. An existing base connection at a later
        /// position is moved to the front.
        /// </summary>
        public void UpdateModelProcessBaseConnection(Dictionary<string, IConnectionInfo> loadedConnections, iosoModelProcesses mp)
        {
            nmModelInfo mi = this.Models[(uint)mp.RefID];
            AddToLogAssertIf("UpdateModelProcessBaseConnection. Ошибка в проекте: в Models не найдена модель по RefID, указанному в списке параллельных процессов: " + mp.RefID.ToString(),
                             mi == null);
            // создаём соединение по умолчанию, если его нет в модели...
            string modelBaseConnUID = mi.connectionSettingsUID;
            iosoModelProcesses.ConnectionInfo baseConnection = null;
            // Snapshot of the entries in their present order, used to re-add the other connections
            // after the base one.
            var listConn = new List<iosoModelProcesses.ConnectionInfo>(mp.Connections.Values);
            if (!mp.Connections.ContainsKey(modelBaseConnUID))
            {
                baseConnection = new iosoModelProcesses.ConnectionInfo();
                baseConnection.Checked = false;
                if (loadedConnections.ContainsKey(modelBaseConnUID))
                    baseConnection.Connection = (lornetroNetworkConnectionInfo)loadedConnections[modelBaseConnUID];
                else
                    this.RestoreConnection(mi, baseConnection);
            }
            else
            {
                var i = 0;
                // Finds the base connection's position by matching each connection's GetUniqID
                // against the model's UID.
                while (i <= listConn.Count && listConn[i].Connection.GetUniqID() != modelBaseConnUID)
                    ++i;

                AddToLogAssertIf("UpdateModelProcessBaseConnection. Соединение (модель ID = " + mp.RefID.ToString() + ", connectionID = " + modelBaseConnUID + 
                                 ") не найдено, но этот вариант должен быть обработан выше по коду, в mp.Connections.ContainsKey.",
                                 listConn.Count == i);

                // Index 0 means the base connection is already first: baseConnection stays null
                // and the dictionary is not rebuilt.
                if (i != 0)
                {
                    baseConnection = listConn[i];
                    listConn.RemoveAt(i);
                }
            }
            if (baseConnection != null)
            {
                // добавляем соединение по умолчанию вначало...
                mp.Connections.Clear();
                // Entries are re-keyed by GetUniqID, base first, then the rest in their previous
                // order.
                mp.Connections.Add(baseConnection.Connection.GetUniqID(), baseConnection);
                foreach (var conn in listConn)
                    mp.Connections.Add(conn.Connection.GetUniqID(), conn);
            }
        }

        /// <summary>
        /// Same, using the connection list returned by lornetroConnectionInfoHelper.LoadList().
        /// </summary>
        public void UpdateModelProcessBaseConnection(iosoModelProcesses mp)
        {
            this.UpdateModelProcessBaseConnection(lornetroConnectionInfoHelper.LoadList(), mp);
        }

        /// <summary>
        /// True only for a saved active project (non-empty path, file on disk) while this process
        /// holds no lock, for example after ProjFileLock returned false for that file.
        /// </summary>
        public static bool ReadOnlyProj
        {
            get
            {
                // Holding a lock when there is no saved active project file is reported as an
                // inconsistency.
                AddToLogAssertIf("ReadOnlyProj: нет активного проекта, или не указан проектный файл " +
                                 "(новый проект, не сохранялся), или нет файла на диске, но существует блокировка файла.", 
                                 _lockedProjFile != null && (ActiveProject == null || String.IsNullOrEmpty(ActiveProject.ProjFilePath) || !File.Exists(ActiveProject.ProjFilePath)));

                return _lockedProjFile == null                                &&   // Файл не заблокирован
                       ActiveProject           != null                        &&   // Существует активный проект
                       !String.IsNullOrEmpty(ActiveProject.ProjFilePath)      &&   // Проект может существовать только в оперативке, 
                       File.Exists(ActiveProject.ProjFilePath);                    // Тогда файл не может существовать на диске
            }
        }

        /// <summary>
        /// LockSource and UnlockSource only forward to ProjFileLock and ProjFileUnlock.
        /// </summary>
        public static bool LockSource(string projPath)
        {
            return ProjFileLock(projPath);
        }

        public static void UnlockSource()
        {
            ProjFileUnlock();
        }

        /// <summary>
        /// Opens the file for reading and writing but shares it only for reading, and keeps the
        /// stream open in _lockedProjFile. While it stays open, any other attempt to open the file
        /// with write access fails, which is what IsFileLocked detects. Any exception returns false
        /// and leaves the field as it was.
        /// </summary>
        public static bool ProjFileLock(string file)
        {
            SharedLog.AddToLog("ProjFileLock. Заблокировать файл проекта: " + file);
            AddToLogAssertIf("LockFile. Файл проекта не найден: " + file, !File.Exists(file));
            AddToLogAssertIf("LockFile. Это приложение уже имеет блокировку проектного файла.", _lockedProjFile != null);

            try
            {
                // File.Open returns a stream or throws, so the null test is true whenever the open
                // succeeds.
                return (_lockedProjFile = File.Open(file, FileMode.Open, FileAccess.ReadWrite, FileShare.Read)) != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Closes and clears the stream held by ProjFileLock. With no lock held it only logs: as an
        /// assertion when a saved active project exists, otherwise as a plain note.
        /// </summary>
        public static void ProjFileUnlock()
        {
            SharedLog.AddToLog("ProjFileUnlock");

            if (_lockedProjFile == null)
            {
                if (ActiveProject != null && !String.IsNullOrEmpty(ActiveProject.ProjFilePath) && File.Exists(ActiveProject.ProjFilePath))
                    SharedLog.AddToLogAssertIf("ProjFileUnlock. Файл проекта не был заблокирован, хотя должен был.", true);
                else
                    SharedLog.AddToLog("ProjFileUnlock. Файл проекта не был заблокирован, и не должен был, поскольку нет сохраненного проекта.");

                return;
            }

            SharedLog.AddToLog("ProjFileUnlock. Разблокировать файл проекта.");
            // Clearing the field after closing lets ReadOnlyProj and ProjFileLock see that no lock
            // is held.
            _lockedProjFile.Close();
            _lockedProjFile = null;
        }

        /// <summary>
        /// Probes with the same open mode as ProjFileLock and closes the stream at once. A missing
        /// file counts as not locked, and any failure to open counts as locked. That includes a
        /// lock this process holds through _lockedProjFile, since that stream allows only readers.
        /// </summary>
        public static bool IsFileLocked(string file)
        {
            if (!File.Exists(file))
                return false;

            FileStream fsLocked = null;
            try
            {
                // Doesn't actually take a lock on proj file
                fsLocked = File.Open(file, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
            }
            catch (Exception)
            {
                return true; // we can't control Exceptions
            }

            if (fsLocked == null)
                return true;

            fsLocked.Close();
            return false;
        }

        /// <summary>
        /// Equal paths with !ReadOnlyProj mean the new path is the active project this process has
        /// locked itself, or there is no saved project. In that case the path is not treated as
        /// locked. Without this check, the probe would report this process's own lock.
        /// </summary>
        public static bool IsLockedSource(string pathNew, string pathOld)
        {
            if (IsEqualLockedSource(pathNew, pathOld) && !ReadOnlyProj)
                return false;
            return IsFileLocked(pathNew);
        }

        private static bool IsEqualLockedSource(string pathNew, string pathOld)
        {
            // ignoreCase is true, so paths differing only in letter case count as equal; two null
            // paths also compare equal.
            return (String.Compare(pathOld, pathNew, true) == 0);
        }

        /// <summary>
        /// Removes each model's files for callIndex under rootDir through
        /// nmModelSafeFileInfo.DeleteModelSafeFiles; the public overloads only derive rootDir from
        /// a task or a parametric study.
        /// </summary>
        private void DeleteSafeFiles(string rootDir, Int32 callIndex)
        {
            foreach (nmModelInfo modelInfo in this.Models)
                nmModelSafeFileInfo.DeleteModelSafeFiles(rootDir, callIndex, modelInfo.Name, true);
        }

        public void DeleteSafeFiles(nmTaskInfo task, Int32 callIndex)
        {
            DeleteSafeFiles(nmModelSafeFileInfo.GetRootDirectoryWorkPath(task), callIndex);
        }

        public void DeleteSafeFiles(nmParametricTask study, Int32 callIndex)
        {
            DeleteSafeFiles(nmModelSafeFileInfo.GetRootDirectoryWorkPath(study), callIndex);
        }

        /// <summary>
        /// Serializable tree of layout settings. Only Status.NM carries data: three splitter
        /// distances starting at 50. The other nested classes have no fields.
        /// </summary>
        [Serializable]
        public class UILayout
        {
            public StatusLayout Status = new StatusLayout();

            [Serializable]
            public class ProjectSettingsLayout { }

            [Serializable]
            public class ParamStudiesLayout { }

            [Serializable]
            public class TaskSettingsLayout { }

            [Serializable]
            public class StatusLayout
            {
                public NMLayout NM = new NMLayout();

                [Serializable]
                public class PMLayout { }

                [Serializable]
                public class NMLayout
                {
                    public SelectiveLayout Selective = new SelectiveLayout();
                    public ParamLayout     Param     = new ParamLayout();
                    public OptimLayout     Optim     = new OptimLayout();

                    [Serializable]
                    public class SelectiveLayout
                    {
                        public int SplitterDistance = 50;
                    }

                    [Serializable]
                    public class ParamLayout
                    {
                        public int SplitterDistance = 50;
                    }

                    [Serializable]
                    public class OptimLayout
                    {
                        public int SplitterDistance = 50;
                    }
                }
            }

            [Serializable]
            public class ResultLayout { }

            [Serializable]
            public class ProtocolLayout { }
        }

        public partial class DefaultProject
        {
            /// <summary>
            /// First task of Project, or null while Project is null or has no tasks.
            /// </summary>
            public nmTaskInfo Task
            {
                get
                {
                    if (Project != null && Project.Tasks.Count > 0)
                        return Project.Tasks[0];
                    else
                        return null;
                }
            }

            /// <summary>
            /// Makes sure Project exists and has at least one task. With no active project a new
            /// one is created. Otherwise the active one is copied, logged as unexpected, and
            /// trimmed to a single task: the selected one if any, else the first.
            /// </summary>
            private void CheckInit()
            {
                if (Project == null)
                {
                    if (ActiveProject == null)
                        Project = new nmProjInfoCls();
                    else
                    {
                        nmProjInfoCls.AddToLog("Сюда попадать не должно!");
                        Project = ActiveProject.CreateCopy();
                        if (Project.Tasks.Count > 1)
                        {
                            // The task is picked before Clear, so it can be re-added as the only
                            // task.
                            nmTaskInfo selTask = Project.Tasks.SelectedExists ? Project.Tasks.SelectedTask : Project.Tasks[0];
                            Project.Tasks.Clear();
                            Project.Tasks.Add(selTask);
                        }
                    }
                }
                // Also runs when Project already existed, so a project left without tasks gets a
                // new one.
                if (Project.Tasks.Count == 0)
                    Project.Tasks.AddNew();
            }

            /// <summary>
            /// Each INI reader passes the object's current value as the default, so missing keys
            /// leave fields unchanged. Enums are stored as their int value. Thickness maps to
            /// Size.Width.
            /// </summary>
            private static void Load(iosoIniFile file, string section, nmLine line)
            {
                line.Type = (nmLineType)file.Read(section, "Type", (int)line.Type);
                line.Size.Width = file.Read(section, "Thickness", line.Size.Width);
                line.Color = file.Read(section, "Color", line.Color);
            }

            /// <summary>
            /// Pattern holds the HatchStyle as an int, and the border line is read from section +
            /// "_Border".
            /// </summary>
            private static void Load(iosoIniFile file, string section, nmHistColumn col)
            {
                col.FillType = (nmColumnFillType)file.Read(section, "FillType", (int)col.FillType);
                col.hs = (System.Drawing.Drawing2D.HatchStyle)file.Read(section, "Pattern", (int)col.hs);
                col.ColumnColor = file.Read(section, "ForeColor", col.ColumnColor);
                Load(file, section + "_Border", col.ColumnLine);
            }

            /// <summary>
            /// Rebuilds the font from Name and Size, which default to the current font, and a Style
            /// letter string. A present Style restarts from Regular, and B, I, U, S add Bold,
            /// Italic, Underline, Strikeout. For example, "BU" gives Bold|Underline and an empty
            /// string gives Regular. The matching is case-sensitive.
            /// </summary>
            private static void Load(iosoIniFile file, string section, nmFont nmfnt)
            {
                System.Drawing.Font font = nmfnt.GetNetFont();
                string name = file.Read(section, "Name", font.Name);
                float sz = file.Read(section, "Size", font.Size);
                System.Drawing.FontStyle style = font.Style;
                // The null default tells a missing Style key apart from a present one, so only a
                // present key replaces the current style.
                string strStyle = file.Read(section, "Style", (string)null);
                if (strStyle != null)
                {
                    style = System.Drawing.FontStyle.Regular;
                    if (strStyle.IndexOf('B') >= 0)
                        style |= System.Drawing.FontStyle.Bold;
                    if (strStyle.IndexOf('I') >= 0)
                        style |= System.Drawing.FontStyle.Italic;
                    if (strStyle.IndexOf('U') >= 0)
                        style |= System.Drawing.FontStyle.Underline;
                    if (strStyle.IndexOf('S') >= 0)
                        style |= System.Drawing.FontStyle.Strikeout;
                }
                System.Drawing.Font fnt = new System.Drawing.Font(name, sz, style);
                nmfnt.SetFont(fnt);
            }

            private static void Load(iosoIniFile file, string section, nmAxisDivisionDigital digit)
            {
                digit.bRenderDig = file.Read(section, "Show", digit.bRenderDig);
                digit.Frequance = file.Read(section, "Frequance", digit.Frequance);
                digit.sFormat = file.Read(section, "Format", digit.sFormat);
                digit.Color = file.Read(section, "Color", digit.Color);
                Load(file, section + "_Font", digit.nmfnt);
            }

            /// <summary>
            /// Shared part of major and minor divisions: a Show flag, the division line in "_Line"
            /// and the digit labels in "_Digital".
            /// </summary>
            private static void Load(iosoIniFile file, string section, nmDivisionBase divMajor)
            {
                divMajor.bDivRender = file.Read(section, "Show", divMajor.bDivRender);
                Load(file, section + "_Line", divMajor.DivisionLine);
                Load(file, section + "_Digital", divMajor.Digital);
            }

            /// <summary>
            /// Reads Auto and AutoCount, then the shared keys from the same section. The cast
            /// selects the nmDivisionBase overload; without it, the call would resolve to this
            /// method and recurse without end.
            /// </summary>
            private static void Load(iosoIniFile file, string section, nmAxisMajorDivision divMajor)
            {
                divMajor.bAutomaticalSetting = file.Read(section, "Auto", divMajor.bAutomaticalSetting);
                divMajor.iAutomaticalDivNum = file.Read(section, "AutoCount", divMajor.iAutomaticalDivNum);
                Load(file, section, (nmDivisionBase)divMajor);
            }

            /// <summary>
            /// Reads Count, then the shared division keys from the same section; the cast avoids
            /// self-recursion as above.
            /// </summary>
            private static void Load(iosoIniFile file, string section, nmAxisMinorDivision divMinor)
            {
                divMinor.CountByInterval = file.Read(section, "Count", divMinor.CountByInterval);
                Load(file, section, (nmDivisionBase)divMinor);
            }

            /// <summary>
            /// The label's font comes from section + "_Font"; ShowCriteria is the CriterShowType
            /// stored as an int.
            /// </summary>
            private static void Load(iosoIniFile file, string section, nmLabelInfo label)
            {
                label.bDrawLabel = file.Read(section, "Show", label.bDrawLabel);
                label.Color = file.Read(section, "Color", label.Color);
                label.CriterShow = (CriterShowType)file.Read(section, "ShowCriteria", (int)label.CriterShow);
                Load(file, section + "_Font", label.nmfnt);
            }

            /// <summary>
            /// Sub-objects use sections built from the axis section. For section "S", the major
            /// grid line is read from "S_TickMarks_Major_Line", whose Show key also sets
            /// bRenderLineMajor, and the major division and Step from "S_TickMarks_Major".
            /// </summary>
            private static void Load(iosoIniFile file, string section, nmAxis axis)
            {
                axis.ResizingMode = (nmGraphResizingMode)file.Read(section, "ResizingMode", (int)axis.ResizingMode);
                axis.FilterBounds.DrawBound = file.Read(section, "ShowFilterBounds", axis.FilterBounds.DrawBound);
                axis.TaskBounds.DrawBound = file.Read(section, "ShowTaskBounds", axis.TaskBounds.DrawBound);
                Load(file, section + "_Line", axis.GridLineAxis);
                Load(file, section + "_Label", axis.Label);
                // Step for major ticks lives in the _TickMarks_Major section, next to the division
                // keys read by the Load call below; the grid line's Show is in its _Line section.
                axis.bRenderLineMajor = file.Read(section + "_TickMarks_Major_Line", "Show", axis.bRenderLineMajor);
                axis.dGridLineMajorStep = file.Read(section + "_TickMarks_Major", "Step", axis.dGridLineMajorStep);
                Load(file, section + "_TickMarks_Major", axis.DivisionMajor);
                Load(file, section + "_TickMarks_Major_Line", axis.GridLineMajor);
                axis.bRenderLineMinor = file.Read(section + "_TickMarks_Minor_Line", "Show", axis.bRenderLineMinor);
                Load(file, section + "_TickMarks_Minor", axis.DivisionMinor);
                Load(file, section + "_TickMarks_Minor_Line", axis.GridLineMinor);
            }

            /// <summary>
            /// Symbol is stored as an int character code and read back as a one-character string.
            /// The default is the first character of the current symbol, so sMarkSymbol must not be
            /// empty.
            /// </summary>
            private static void Load(iosoIniFile file, string section, nmPointMarker marker)
            {
                marker.Used = file.Read(section, "Used", marker.Used);
                marker.Color = file.Read(section, "Color", marker.Color);
                marker.sMarkSymbol = new String((char)file.Read(section, "Symbol", (int)marker.sMarkSymbol.ToCharArray()[0]), 1);
                Load(file, section + "_Font", marker.MarkerFont);
            }

            /// <summary>
            /// The fore and back markers of a pair are read from section + "_Fore" and section +
            /// "_Back".
            /// </summary>
            private static void Load(iosoIniFile file, string section, nmPointMarker markerFore, nmPointMarker markerBack)
            {
                Load(file, section + "_Fore", markerFore);
                Load(file, section + "_Back", markerBack);
            }

            /// <summary>
            /// Reads histogram flags and colors, the three column styles, the bottom and left axes
            /// in full, only the grid line of the top and right axes, and both filter bound lines.
            /// </summary>
            public static void LoadHistogram(iosoIniFile file, string section, nmGraphSettings graphSettings)
            {
                graphSettings.bHistAutoRedraw = file.Read(section, "AutoRedraw", graphSettings.bHistAutoRedraw);
                graphSettings.bHistPercent = file.Read(section, "Percentage", graphSettings.bHistPercent);
                nmGraph2 graph = graphSettings.Graph2;
                graph.BackColor = file.Read(section, "BackColor", graph.BackColor);
                graph.iColumnCount = file.Read(section, "NumberOfColumns", graph.iColumnCount);
                Load(file, section + "_ColumnsForPointsPassingThrowTheFilter", graph.ColumnValid);
                Load(file, section + "_ColumnsForPointsNotPassingThrowTheFilter", graph.ColumnInvalid);
                Load(file, section + "_ColumnsForSelectedPoint", graph.ColumnSelected);
                Load(file, section + "_AxisX", graph.Axises.nmaBottom);
                Load(file, section + "_AxisY", graph.Axises.nmaLeft);
                Load(file, section + "_AxisX2_Line", graph.Axises.nmaTop.GridLineAxis);
                Load(file, section + "_AxisY2_Line", graph.Axises.nmaRight.GridLineAxis);
                Load(file, section + "_Filters_LowerBound_Line", graph.m_nmlLowBound);
                Load(file, section + "_Filters_UpperBound_Line", graph.m_nmlUpperBound);
            }

            /// <summary>
            /// Reads the plot flags (filters, Pareto range, log scales), six fore/back marker pairs
            /// and the same four axis sections as the histogram.
            /// </summary>
            public static void LoadXYPlot(iosoIniFile file, string section, nmGraphSettings graphSettings)
            {
                graphSettings.bXYAutoRedraw = file.Read(section, "AutoRedraw", graphSettings.bXYAutoRedraw);
                graphSettings.m_bUseFilters = file.Read(section, "OnlyPassingThrowTheFilter", graphSettings.m_bUseFilters);
                graphSettings.bXYParetoRangeOnly = file.Read(section, "ParetoRangeOnly", graphSettings.bXYParetoRangeOnly);
                graphSettings.bXLog = file.Read(section, "XLog", graphSettings.bXLog);
                graphSettings.bYLog = file.Read(section, "YLog", graphSettings.bYLog);
                nmGraph1 graph = graphSettings.Graph1;
                graph.BackColor = file.Read(section, "BackColor", graph.BackColor);
                Load(file, section + "_SymbolForPointsPassingThrowTheFilter", graph.ptMarkerValid, graph.ptMarkerValid2);
                Load(file, section + "_SymbolForPointsNotPassingThrowTheFilter", graph.ptMarkerInvalid, graph.ptMarkerInvalid2);
                Load(file, section + "_SymbolForParetoPoints", graph.ptMarkerPareto, graph.ptMarkerPareto2);
                Load(file, section + "_SymbolForParetoPointsNotPassingThrowTheFilter", graph.ptMarkerParetoInvalid, graph.ptMarkerParetoInvalid2);
                Load(file, section + "_SymbolForNonCalculatedPoints", graph.ptMarkerNonCalculated, graph.ptMarkerNonCalculated2);
                Load(file, section + "_SymbolForSelectedPoint", graph.ptMarkerSelected, graph.ptMarkerSelected2);
                Load(file, section + "_AxisX", graph.Axises.nmaBottom);
                Load(file, section + "_AxisY", graph.Axises.nmaLeft);
                Load(file, section + "_AxisX2_Line", graph.Axises.nmaTop.GridLineAxis);
                Load(file, section + "_AxisY2_Line", graph.Axises.nmaRight.GridLineAxis);
            }

            /// <summary>
            /// Label sections are appended without an underscore, e.g. "S_ObjectivesColumnLabel",
            /// and each holds both the Color key and the font keys Name, Size and Style.
            /// </summary>
            public static void LoadObjectives(iosoIniFile file, string section, nmGraphSettings graphSettings)
            {
                nmGraph3 graph = graphSettings.GraphCriteriaZoom;
                graph.BackColor = file.Read(section, "BackColor", graph.BackColor);
                Load(file, section + "_BackColumn", graph.ColumnBack);
                Load(file, section + "_ForeColumn", graph.ColumnFore);
                Load(file, section + "_FailedColumn", graph.ColumnAbnormal);
                graph.clrColumnLabelColor = file.Read(section + "ColumnLabel", "Color", graph.clrColumnLabelColor);
                Load(file, section + "ColumnLabel", graph.nmfColumnLabel);
                graph.clrColumnValueLabelColor = file.Read(section + "ColumnValueLabel", "Color", graph.clrColumnValueLabelColor);
                Load(file, section + "ColumnValueLabel", graph.nmfColumnValueLabel);
                graph.clrGraphLabelColor = file.Read(section + "GraphLabel", "Color", graph.clrGraphLabelColor);
                Load(file, section + "GraphLabel", graph.nmfGraphLabel);
            }

            /// <summary>
            /// Only the background color of the zoomed matrix graph is read.
            /// </summary>
            public static void LoadMatrix(iosoIniFile file, string section, nmGraphSettings graphSettings)
            {
                nmGraph2 graph = graphSettings.GraphMatrixZoom;
                graph.BackColor = file.Read(section, "BackColor", graph.BackColor);
            }

            /// <summary>
            /// Reads one chart settings block: the current chart type, then four sub-sections.
            /// Section "S" yields "S_Histogram", "S_Plot", "S_Objectives" and "S_Matrix".
            /// </summary>
            private static void Load(iosoIniFile file, string section, nmGraphSettings graphSettings)
            {
                graphSettings.grType = (GraphType)file.Read(section, "CurrentType", (int)graphSettings.grType);

                LoadHistogram(file, section + "_Histogram", graphSettings);
                LoadXYPlot(file, section + "_Plot", graphSettings);
                LoadObjectives(file, section + "_Objectives", graphSettings);
                LoadMatrix(file, section + "_Matrix", graphSettings);
            }

            /// <summary>
            /// Reads the agent's Address, UseLogin and UseSsl, each defaulting to its current
            /// value.
            /// </summary>
            private static void Load(iosoIniFile file, string section, iosoAgentInfo agent)
            {
                agent.Address = file.Read(section, "Address", agent.Address);
                agent.UseLogin = file.Read(section, "UseLogin", agent.UseLogin);
                agent.UseSsl = file.Read(section, "UseSsl", agent.UseSsl);
            }

            /// <summary>
            /// Reads a result viewer entry; each key defaults to its current value, so a missing
            /// section leaves the viewer unchanged.
            /// </summary>
            private static void Load(iosoIniFile file, string section, iosoResultViewerInfo viewer)
            {
                viewer.Used = file.Read(section, "Used", viewer.Used);
                viewer.ExeName = file.Read(section, "ExeName", viewer.ExeName);
                viewer.ExtName = file.Read(section, "ExtName", viewer.ExtName);
                viewer.ParamString = file.Read(section, "ParamString", viewer.ParamString);
                viewer.Name = file.Read(section, "Name", viewer.Name);
            }
        }

    }

}
