using nmOptimizerLib;
using nmSharedConst;
using nmTextView;
using nmWinControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Xml.Linq;
using nmShared;
using iosoLog;

namespace nmProjInfo
{
    /// <summary>
    /// Проект модели.
    /// </summary>
    [Serializable]
    public partial class nmProjInfoCls : InmSerializeHelperSite, ISerializable
    {
        /// <summary>
        /// Пароль на просмотр закрытых настроек программы.
        /// </summary>
        public string Password;
        /// <summary>
        /// Видимость закрытых настроек проекта.
        /// </summary>
        public bool ProtectedProjSettingsVisible;

        #region Константы
        /// <summary>
        /// Неразрешенное значение идентификатора.
        /// </summary>
        public  const uint IdInvalid = 0;


        /// <summary>
        /// Идентификатор точки протокола, созданной в результате удаления всех остальных точек (остались только начальное приближение и решения).
        /// </summary>
        public const uint IdProtocolPointDeleted = 0;

        // Базовое значение идентификатора задач параметрических исследований
        public const uint IdParamStudioTaskBase = 4294940000;
        // Для версии оптимизатора возвращает идентификатор параметрического исследования. Для локального расчета возвращает идентификатор задачи внутри модели.
        public const uint IdParamStudio = uint.MaxValue;
        // Для версии оптимизатора возвращает идентификатор доп. исследоания (перерасчет лучших решений СОП). Для локального расчета возвращает идентификатор перерасчета точек из ST1.
        public const uint IdParamStudioRecalculation = IdParamStudio - 1;
        // ID для селективного режима
        public const uint IdParamStudioSelective = IdParamStudio - 2;
		// Для версии оптимизатора возвращает идентификатор доп. исследоания (перерасчет всех точек в СОП (только для выгрузки в MatLab)). Для локального расчета возвращает идентификатор перерасчета всех точек из ST1.
        public const uint IdParamStudioAllPoints = IdParamStudio - 3;
        /// <summary>
        /// Текущее максимальное значение идентификатора.
        /// </summary>
        protected  uint m_uiIdCurMaxValue;
        public  uint _inputStringIdCurMaxValue;
        public  uint _outputStringIdCurMaxValue;
        public  uint _sharedStringIdCurMaxValue;

        public const string OpmFileExtension = ".opm";
        public const string PopmFileExtension = ".popm";
        public const string PxmlFileExtension = ".pxml";
        public const string OpmxFileExtension = ".opmx";
        #endregion
        /// <summary>
        /// Имя корневого элемента XML проекта.
        /// </summary>
        public const string DefaultXmlName = "project";

        /// <summary>
        /// Флаг демо-версии.
        /// </summary>
        public bool IsDemoVersion;
        /// <summary>
        /// Название проекта.
        /// </summary>
        public string Name;
        /// <summary>
        /// Описание проекта.
        /// </summary>
        public string Description;

        /// <summary>
        /// Версия программы, в которой создан проект.
        /// </summary>
        public string ProgramVersion;
        /// <summary>
        /// Лицензия, с которой сохранен проект.
        /// </summary>
        public string ProgramLicense;
        /// <summary>
        /// Параметр, сигнализирующий о необходимости перерисовки.
        /// </summary>
        [NonSerialized]
        public bool bRefresh;
        /// <summary>
        /// Текущий график, отображаемый в однографковом представлении.
        /// </summary>
        [NonSerialized]
        private object _oCurrentGraph;
        /// <summary>
        /// Текущая таблица, отображаемая программой.
        /// </summary>
        [NonSerialized]
        private object _oCurrentGrid;

        /// <summary>
        /// Параметр, указывающий, требуется ли полное обновление протокола.
        /// </summary>
        [NonSerialized]
        public bool bIsProtocolFullUpdateIsRequired;

        /// <summary>
        /// Параметр, указывающий, сохранять ли снимки проекта на диск.
        /// </summary>
        public bool bSaveSnapshot2Disk;
        /// <summary>
        /// Параметр, указывающий, отправлять ли снимки проекта по электронной почте.
        /// </summary>
        public bool bSendSnapshot2Email;
        /// <summary>
        /// Тип снимка проекта.
        /// </summary>
        public nmSnapshotType SnapshotType;
        public bool bUseExternalXSLTransormForSnapshotXMLData;
        public string sExternalXSLFileName;
        /// <summary>
        /// Происходит ли в данный момент запись снимка в проект.
        /// </summary>
        public bool IsSnapshotProject;

        /// <summary>
        /// Положение прокрутки дерева настроек проекта.
        /// </summary>
        public double _dKoef;

        public bool _bUseResultViewer;
        public string _sResultViewerExeName;
        public string _sResultViewerExtName;
        public string _sResultViewerParamString;

        public bool _bUseCalcPostProcessing;
        public bool _bUseAlreadyCountedPoints;

        /// <summary>
        /// Текущий элемент управления, отображаемый программой.
        /// </summary>
        [NonSerialized]
        public object oCurrentOtherCtl;

        /// <summary>
        /// Способ взаимодействия с кодом модели.
        /// </summary>
        public nmProjDataExchangeType Type;

        /// <summary>
        /// Дополнительный массив определений переменных для ModeFRONTIER и Excel.
        /// </summary>
        public List<PrmValueDef[]> pvdValsDefList;

        /// <summary>
        /// Загружены ли графики параметрических исследований.
        /// </summary>
        [NonSerialized]
        public bool bIsParamStudioGraphSettingsLoaded;

        /// <summary>
        /// Отображаются ли дорожки параметров на графиках параметрических исследований.
        /// </summary>
        public bool ParamStudioCurrentTracksVisible;

        /// <summary>
        /// Выбранный вычислительный блок (CPU) для расчета задачи
        /// </summary>
        public nmCPUDef SelectedCPU;

        /// <summary>
        /// Информация о синхронизированной задаче.
        /// </summary>
        [NonSerialized]
        private nmTaskInfo _sharedSynchronizedTask;

        /// <summary>
        /// Путь к файлу проекта.
        /// </summary>
        [NonSerialized]
        public string ProjFilePath;

        // при включенной настройке с рассчетом СОП данные результатов разделяются по папкам с индексом РТ (результат работы конкретного вычислителя)
        public bool SafeFileCreateFolderPerCallIndex;
        // удалять нептимальные точки в сохраненных файлах
        public bool SafeFileDeleteForNonPareto;

        // ID запуска исследований до переключения на селективный режим
        public uint ParametricStudyIdBeforeSwitchingToSelectiveMode;

        #region Данные для вычисления
        /// <summary>
        /// Входные данные для расчета
        /// </summary>
        [NonSerialized]
        public AMDataIn InData;
        /// <summary>
        /// лог
        /// </summary>
        [NonSerialized]
        private nmLog _logCalcCore;
        /// <summary>
        /// id ядра
        /// </summary>
        [NonSerialized]
        private int _coreNumber;
        #endregion

        #region Проект с режимом работы локального оптимизатора
        /// <summary>
        /// Текущий активный проект. Чтобы сделать этот проект неактивным, установите свойство в <c>null</c>.
        /// </summary>
        /// <returns>Активный проект.</returns>
        public static nmProjInfoCls ActiveProject
        {
            // The getter and setter share one static field, so the active project is the same for
            // the whole process, not per instance.
            get { return _activeProject; }
            set 
            {
                // Only a real change of project drops the stored previous copy. Assigning the
                // project that is already active keeps it, so a copy taken by
                // ActiveProjectStoreOld survives a redundant set.
                if (value != ActiveProject)
                {
                    _oldActiveProject = null;
                }

                // Setting null makes no project active. Because null differs from any active
                // project, this also clears the stored previous copy.
                _activeProject = value;
            }
        }
        /// <summary>
        /// Предыдущий активный проект.
        /// </summary>
        /// <returns>Активный проект.</returns>
        public static nmProjInfoCls ActiveProjectOld
        {
            get { return _oldActiveProject; }
        }
        /// <summary>
        /// Takes a snapshot of the active project so later edits can be compared with it or rolled
        /// back. The snapshot is a separate copy, not a second reference to the live object.
        /// </summary>
        public static void ActiveProjectStoreOld()
        {
            // Dirty tracking is switched off while the copy is built, so creating the copy does
            // not mark anything as modified. The earlier setting is saved here and put back
            // afterwards.
            var ignoreDirty = IgnoreDirty;
            _ignoreDirty = true;

            // If CreateCopy throws, the assignment never runs and the previously stored copy stays
            // in place. The exception is only logged and is not rethrown to the caller.
            try { _oldActiveProject = ActiveProject == null ? null : ActiveProject.CreateCopy(); }
            catch (Exception ex) { AddToLog(nameof(ActiveProjectStoreOld), ex, true); }

            // Restores the setting that was in force before the call, even when copying failed.
            // Nested or already-suppressed callers therefore keep their own state.
            IgnoreDirty = ignoreDirty;
        }

        /// <summary>
        /// Expects the extension with its leading dot, as returned by Path.GetExtension. For
        /// example ".OPMX" gives true, while "opmx" without the dot gives false.
        /// </summary>
        public static bool IsOpmxExtension(string ext)
        {
            // Null or empty gives false before any comparison is made. The comparison ignores
            // case.
            return !string.IsNullOrEmpty(ext) 
                && string.Compare(ext, OpmxFileExtension, ignoreCase: true) == 0;
        }

        #endregion
        /// <summary>
        /// Определяет, соответствует ли файл с заданным путем проекту OPMX.
        /// </summary>
        /// <param name="path">Путь до файла проекта.</param>
        /// <returns><code><c>true</c></code> - файл соответствует OPMX, в противном случае - <code><c>false</c></code>.</returns>
        public static bool IsProjFileOpmx(string path)
        {   
            // Path.GetExtension looks only at the last dot, so "run.backup.opmx" counts as OPMX
            // and "run.opmx.bak" does not.
            return !string.IsNullOrEmpty(path) && IsOpmxExtension(Path.GetExtension(path));
        }   
        /// <summary>
        /// Определяет, соответствует ли файл с заданным путем проекту PXML.
        /// </summary>
        /// <param name="path">Путь до файла проекта.</param>
        /// <returns><code><c>true</c></code> - файл соответствует PXML, в противном случае - <code><c>false</c></code>.</returns>
        public static bool IsProjFilePxml(string path)
        {   
            // Same rule as for OPMX: only the final extension is compared, and case is ignored. A
            // null or empty path gives false without calling GetExtension.
            return !string.IsNullOrEmpty(path) && Path.GetExtension(path).Equals(PxmlFileExtension, System.StringComparison.InvariantCultureIgnoreCase);
        }   
        /// <summary>
        /// Определяет, соответствует ли файл с заданным путем проекту OPM.
        /// </summary>
        /// <param name="path">Путь до файла проекта.</param>
        /// <returns><code><c>true</c></code> - файл соответствует OPM, в противном случае - <code><c>false</c></code>.</returns>
        public static bool IsProjFileOpm(string path)
        {   
            // A path with no extension gets an empty string from GetExtension, which never
            // matches, so the result is false.
            return !string.IsNullOrEmpty(path) && Path.GetExtension(path).Equals(OpmFileExtension, System.StringComparison.InvariantCultureIgnoreCase);
        }   
        /// <summary>
        /// Определяет, соответствует ли файл с заданным путем проекту POPM.
        /// </summary>
        /// <param name="path">Путь до файла проекта.</param>
        /// <returns><code><c>true</c></code> - файл соответствует POPM, в противном случае - <code><c>false</c></code>.</returns>
        public static bool IsProjFilePopm(string path)
        {   
            // ".popm" and ".opm" are checked by exact extension equality, so a ".popm" file is
            // never taken for an ".opm" file.
            return !string.IsNullOrEmpty(path) && Path.GetExtension(path).Equals(PopmFileExtension, System.StringComparison.InvariantCultureIgnoreCase);
        }

        #region Работы с xml проекта (in GUI)
        /// <summary>
        /// Выгрузить данные в XML.
        /// </summary>
        /// <param name="xndParent">Родительский раздел.</param>
        /// <param name="name">Имя нового раздела.</param>
        /// <param name="flags">Флаги, указывающие, какие данные неоходимо включать. </param>
        /// <returns>Созданный раздел.</returns>
        public XElement ToXml(XmlStorageFlags flags = XmlStorageFlags.All, XElement xndParent = null, string name = DefaultXmlName)
        {
            // The lock keeps a concurrent FromXml or ToXml on the same instance from interleaving
            // with this one. Both methods set CurrentXmlStorageFlags, which would otherwise be
            // overwritten mid-run.
            lock (this)
            {
                // The flags stay active only for the duration of this call. The finally block
                // resets them to None even when serialization throws.
                CurrentXmlStorageFlags = flags;
                try
                {
                    XElement new_XmlNode = new XElement(name);

                    new_XmlNode.Add(new XAttribute("protect_proj_settings", ProtectedProjSettingsVisible));
                    // The highest issued ID is stored so that the counter carries on from the same
                    // value after loading, instead of issuing IDs that already exist.
                    new_XmlNode.Add(new XAttribute("last_uid", m_uiIdCurMaxValue));
                    XElement xndSIDs = new XElement("sids");
                    // Each uid/sid pair becomes one "property" element. FromXml rebuilds the
                    // dictionary from these elements and skips duplicate uids.
                    foreach (KeyValuePair<uint, string> kvp in _stringIDStorage)
                    {
                        XElement xndProp = new XElement("property");
                        xndProp.Add(new XAttribute("uid", kvp.Key));
                        xndProp.Add(new XAttribute("sid", kvp.Value));
                        xndSIDs.Add(xndProp);
                    }
                    new_XmlNode.Add(xndSIDs);

                    // The input and output counters are saved next to the general counter. They
                    // are read back with the same rule: an attribute that is absent keeps the
                    // current value.
                    new_XmlNode.Add(new XAttribute("last_uid_in", _inputStringIdCurMaxValue));
                    new_XmlNode.Add(new XAttribute("last_uid_out", _outputStringIdCurMaxValue));

                    XElement xndProperties = new XElement("properties");
                    foreach (KeyValuePair<string, string> kvp in ExProperties)
                    {
                        XElement xndProp = new XElement("property");
                        xndProp.Add(new XAttribute("name", kvp.Key));
                        // No value, save name only
                        if (kvp.Value != null)
                        {
                            // A null value writes no "value" element at all. On load, a missing
                            // "value" element turns back into null, so the difference between null
                            // and a stored value survives a round trip.
                            xndProp.AddElementString("value", kvp.Value);
                        }
                        xndProperties.Add(xndProp);
                    }
                    new_XmlNode.Add(xndProperties);

                    new_XmlNode.Add(new XAttribute("demo", IsDemoVersion));
                    new_XmlNode.AddAttributeString("name", Name);
                    new_XmlNode.AddElementString("description", Description);
                    new_XmlNode.AddAttributeString("prog_version", ProgramVersion);
                    new_XmlNode.AddAttributeString("prog_license", ProgramLicense);
                    // Saves the project format version, which FromXml reads back into
                    // InternalVersion.
                    new_XmlNode.Add(new XAttribute("proj_version", InternalVersion));
                    new_XmlNode.Add(new XAttribute("proj_id", CurrentStorageID));
                    new_XmlNode.Add(new XAttribute("autosave", bAutoSave));
                    new_XmlNode.Add(new XAttribute("autosave_step", iAutoSaveEveryNum));
                    new_XmlNode.Add(new XAttribute("autosave_delay", AutoSaveDelay));

                    XElement new_SnapshotXmlNode = new XElement("snapshot");
                    new_SnapshotXmlNode.Add(new XAttribute("name", sSnapshotName));
                    new_SnapshotXmlNode.Add(new XAttribute("delay", iCreateSnapshotEveryMin));
                    new_SnapshotXmlNode.Add(new XAttribute("save_to_storage", bSaveSnapshot2Disk));
                    new_SnapshotXmlNode.AddAttributeString("storage_folder", sSnapshotSaveFolder);
                    new_SnapshotXmlNode.Add(new XAttribute("send_by_mail", bSendSnapshot2Email));
                    XElement new_SnapshotMailXmlNode = new XElement("mail");
                    // The recipient, sender and server attributes go on the "snapshot" element
                    // itself; the "mail" element is written empty. FromXml reads these attributes
                    // from "snapshot", so both sides agree on where they live.
                    new_SnapshotXmlNode.AddAttributeString("recipient", sSnapshotSendToEmail);
                    new_SnapshotXmlNode.AddAttributeString("sender", sSnapshotSendFromEmail);
                    new_SnapshotXmlNode.AddAttributeString("sender_server", sSnapshotSMTPServer);
                    new_SnapshotXmlNode.Add(new XAttribute("sender_server_port", iSnapshotSMTPServerPort));
                    new_SnapshotXmlNode.Add(new XAttribute("sender_use_ssl", bSnapshotEMailUseSSL));
                    new_SnapshotXmlNode.Add(new_SnapshotMailXmlNode);
                    // Enums are stored as their integer values. Renumbering nmSnapshotType,
                    // nmProjDataExchangeType, nmProjectMode or CoresLoadModes changes what older
                    // files load as.
                    new_SnapshotXmlNode.Add(new XAttribute("type", (int)SnapshotType));
                    new_SnapshotXmlNode.Add(new XAttribute("use_user_xsl", bUseExternalXSLTransormForSnapshotXMLData));
                    new_SnapshotXmlNode.AddAttributeString("user_xsl_file", sExternalXSLFileName);
                    new_SnapshotXmlNode.AddAttributeString("status_xml", sSnapshotStatusXML);
                    new_SnapshotXmlNode.Add(new XAttribute("use", IsSnapshotProject));
                    new_XmlNode.Add(new_SnapshotXmlNode);

                    // The tree expansion state and scroll position are written only when the GUI
                    // flag is set, so a save without GUI leaves out view-only data.
                    if ((CurrentXmlStorageFlags & XmlStorageFlags.GUI) != 0)
                    {
                        new_XmlNode.Add(new XAttribute("proj_settings_tree_nodes_exp_state", _sProjStngsTreeViewExpStatus));
                        new_XmlNode.Add(new XAttribute("proj_settings_tree_scroll_pos", _dKoef));
                    }

                    XElement new_ProgramXmlNode = new XElement("result_viewers");
                    foreach (iosoResultViewerInfo resultViewer in ResultViewers)
                        resultViewer.ToXml(new_ProgramXmlNode, "result_viewer");
                    new_XmlNode.Add(new_ProgramXmlNode);
                    XElement new_PostProcess = new XElement("post_processing");
                    new_PostProcess.Add(new XAttribute("use", _bUseCalcPostProcessing));
                    new_PostProcess.AddAttributeString("exe", _sCalcPostProcessingExeName);
                    new_PostProcess.AddAttributeString("command_line", _sCalcPostProcessingParamString);
                    new_XmlNode.Add(new_PostProcess);

                    new_XmlNode.Add(new XAttribute("use_calculated_points", _bUseAlreadyCountedPoints));
                    new_XmlNode.Add(new XAttribute("type", (int)Type));

                    XElement new_ModelsXmlNode = new XElement("models");
                    foreach (nmModelInfo model in Models)
                        model.ToXml(new_ModelsXmlNode, true, false, false, "model");
                    new_XmlNode.Add(new_ModelsXmlNode);

                    // The "tasks" element appears only when the Tasks flag is set.
                    if ((CurrentXmlStorageFlags & XmlStorageFlags.Tasks) != 0)
                    {
                        XElement new_TasksXmlNode = new XElement("tasks");
                        foreach (nmTaskInfo task in Tasks)
                            task.ToXml(new_TasksXmlNode, "task");
                        new_XmlNode.Add(new_TasksXmlNode);
                    }

                    // Parametric study view settings are written only with the ParamStudies flag.
                    // FromXml reads them back under the same flag.
                    if ((CurrentXmlStorageFlags & XmlStorageFlags.ParamStudies) != 0)
                    {
                        XElement new_ParamStudiesXmlNode = new XElement("param_studies");
                        new_ParamStudiesXmlNode.Add(new XAttribute("view_mode", (int)ParamStudioCurrentPresentation));
                        new_ParamStudiesXmlNode.Add(new XAttribute("show_tracks", ParamStudioCurrentTracksVisible));
                        new_XmlNode.Add(new_ParamStudiesXmlNode);
                    }

                    new_XmlNode.Add(new XAttribute("prog_port", iGUIRecivePort));
                    new_XmlNode.Add(new XAttribute("proj_mode", (int)_mode));
                    new_XmlNode.Add(new XAttribute("pm_default_master_port", CPUMasterNodeDefPortVal));
                    new_XmlNode.Add(new XAttribute("pm_default_slave_port", CPUSlaveNodeDefPortVal));
                    new_XmlNode.Add(new XAttribute("pm_cores_usage_mode", (int)CoresLoadMode));
                    new_XmlNode.AddAttributeString("templates_private_storage", StoragePrivatePath);
                    new_XmlNode.AddAttributeString("templates_public_storage", StoragePublicPath);
                    new_XmlNode.Add(new XAttribute("saved_file_nested_storage", SafeFileCreateFolderPerCallIndex));
                    new_XmlNode.Add(new XAttribute("saved_file_delete_non_optimal", SafeFileDeleteForNonPareto));
                    return new_XmlNode;
                }
                finally
                {
                    // The flags go back to None so that code running after this call never sees a
                    // stale value.
                    CurrentXmlStorageFlags = XmlStorageFlags.None;
                }

            }
        }
        /// <summary>
        /// Загрузить данные из XML.
        /// </summary>
        /// <param name="xnd">XML-раздел, выгруженный или создаваемый с помощью метода выгрузки данных проекта в раздел под типом <code><see cref="XElement">XElement</see></code> вызовом <code>ToXml(...)</code></param>
        /// <param name="flags">Флаги, указывающие, какие данные неоходимо включать. </param>
        public nmProjInfoCls FromXml(XElement xnd, XmlStorageFlags flags = XmlStorageFlags.All)
        {
            // Null input returns null and leaves the project untouched; no lock is taken and the
            // flags are not changed.
            if (xnd == null)
            {
                return null;
            }
            // This is the same lock as in ToXml, so a load and a save on one instance never
            // overlap.
            lock (this)
            {
                CurrentXmlStorageFlags = flags;
                try
                {
                    ProtectedProjSettingsVisible = xnd.GetAttributeBool("protect_proj_settings", ProtectedProjSettingsVisible);
                    // Every scalar attribute falls back to the field's current value when it is
                    // absent. A file that lacks a setting therefore leaves that setting as it was
                    // before the load.
                    m_uiIdCurMaxValue = xnd.GetAttributeUInt("last_uid", m_uiIdCurMaxValue);
                    // Unlike the scalar fields, the ID table is rebuilt from scratch. A file
                    // without "sids" leaves it empty.
                    _stringIDStorage.Clear();
                    var xndSIDs = xnd.Element("sids");
                    if (xndSIDs != null)
                    {
                        foreach (var xndProp in xndSIDs.Elements("property"))
                        {
                            // A property without a "uid" attribute is stored under key 0.
                            uint key = xndProp.GetAttributeUInt("uid", 0);
                            // On a duplicate uid the first entry wins; later ones are only logged.
                            if (_stringIDStorage.ContainsKey(key))
                            {
                                AddToLog($"Ключ уже существует в списке sids: {key}");
                            }
                            else
                            {
                                _stringIDStorage.Add(key, xndProp.GetAttributeString("sid"));
                            }
                        }
                    }

                    _inputStringIdCurMaxValue = xnd.GetAttributeUInt("last_uid_in", _inputStringIdCurMaxValue);
                    _outputStringIdCurMaxValue = xnd.GetAttributeUInt("last_uid_out", _outputStringIdCurMaxValue);

                    // Extra properties are also replaced completely. Duplicate names keep the
                    // first value, and any later one is only logged.
                    ExProperties.Clear();
                    var xndProperties = xnd.Element("properties");
                    if (xndProperties != null)
                    {
                        foreach (var xndProp in xndProperties.Elements("property"))
                        {
                            string key = xndProp.GetAttributeString("name");
                            if (ExProperties.ContainsKey(key))
                            {
                                AddToLog($"Ключ уже существует в списке properties: {key}");
                            }
                            else
                            {                                
                                var valNode = xndProp.Element("value");
                                // A missing "value" element gives null, which matches ToXml
                                // leaving the element out for null values.
                                ExProperties.Add(key, valNode == null ? null : valNode.Value);
                            }
                        }
                    }

                    IsDemoVersion = xnd.GetAttributeBool("demo", IsDemoVersion);
                    Name = xnd.GetAttributeString("name", Name);
                    // The description is replaced only when the element is present. Otherwise the
                    // current text is kept.
                    var xndDescription = xnd.Element("description");
                    if (xndDescription != null)
                    {
                        Description = xndDescription.Value;
                    }
                    ProgramVersion = xnd.GetAttributeString("prog_version", ProgramVersion);
                    ProgramLicense = xnd.GetAttributeString("prog_license", ProgramLicense);
                    InternalVersion = xnd.GetAttributeInt("proj_version", InternalVersion);
                    CurrentStorageID = xnd.GetAttributeString("proj_id", CurrentStorageID);
                    bAutoSave = xnd.GetAttributeBool("autosave", bAutoSave);
                    iAutoSaveEveryNum = xnd.GetAttributeInt("autosave_step", iAutoSaveEveryNum);
                    AutoSaveDelay = xnd.GetAttributeInt("autosave_delay", AutoSaveDelay);

                    // Снимки
                    var xndSnapshot = xnd.Element("snapshot");
                    // Without a "snapshot" element, all snapshot settings keep their current
                    // values.
                    if(xndSnapshot != null)
                    {
                        sSnapshotName = xndSnapshot.GetAttributeString("name", sSnapshotName);
                        iCreateSnapshotEveryMin = xndSnapshot.GetAttributeInt("delay", iCreateSnapshotEveryMin);
                        bSaveSnapshot2Disk = xndSnapshot.GetAttributeBool("save_to_storage", bSaveSnapshot2Disk);
                        sSnapshotSaveFolder = xndSnapshot.GetAttributeString("storage_folder", sSnapshotSaveFolder);
                        bSendSnapshot2Email = xndSnapshot.GetAttributeBool("send_by_mail", bSendSnapshot2Email);
                       xnd.Element("mail");
                        sSnapshotSendToEmail = xndSnapshot.GetAttributeString("recipient", sSnapshotSendToEmail);
                        sSnapshotSendFromEmail = xndSnapshot.GetAttributeString("sender", sSnapshotSendFromEmail);
                        sSnapshotSMTPServer = xndSnapshot.GetAttributeString("sender_server", sSnapshotSMTPServer);
                        iSnapshotSMTPServerPort = xndSnapshot.GetAttributeInt("sender_server_port", iSnapshotSMTPServerPort);
                        bSnapshotEMailUseSSL = xndSnapshot.GetAttributeBool("sender_use_ssl", bSnapshotEMailUseSSL);
                        SnapshotType = (nmSnapshotType)xndSnapshot.GetAttributeInt("type", (int)SnapshotType);
                        bUseExternalXSLTransormForSnapshotXMLData = xndSnapshot.GetAttributeBool("use_user_xsl", bUseExternalXSLTransormForSnapshotXMLData);
                        sExternalXSLFileName = xndSnapshot.GetAttributeString("user_xsl_file", sExternalXSLFileName);
                        sSnapshotStatusXML = xndSnapshot.GetAttributeString("status_xml", sSnapshotStatusXML);
                        IsSnapshotProject = xndSnapshot.GetAttributeBool("use", IsSnapshotProject);
                    }

                    // The GUI state is read only when the GUI flag is set, mirroring ToXml.
                    if ((CurrentXmlStorageFlags & XmlStorageFlags.GUI) != 0)
                    {
                        _sProjStngsTreeViewExpStatus = xnd.GetAttributeString("proj_settings_tree_nodes_exp_state", _sProjStngsTreeViewExpStatus);
                        _dKoef = xnd.GetAttributeDouble("proj_settings_tree_scroll_pos", _dKoef);
                    }

                    // Result viewers are cleared even when the element is absent, so such a file
                    // ends up with no viewers.
                    ResultViewers.Clear();
                    var xndResultViewers = xnd.Element("result_viewers");
                    if (xndResultViewers != null)
                    {
                        foreach (var xndResultViewer in xndResultViewers.Elements("result_viewer"))
                        {
                            ResultViewers.Add(new iosoResultViewerInfo().FromXml(xndResultViewer));
                        }
                    }

                    var xndPostProcess = xnd.Element("post_processing");
                    if (xndPostProcess != null)
                    {
                        _bUseCalcPostProcessing = xndPostProcess.GetAttributeBool("use", _bUseCalcPostProcessing);
                        _sCalcPostProcessingExeName = xndPostProcess.GetAttributeString("exe", _sCalcPostProcessingExeName);
                        _sCalcPostProcessingParamString = xndPostProcess.GetAttributeString("command_line", _sCalcPostProcessingParamString);
                    }

                    _bUseAlreadyCountedPoints = xnd.GetAttributeBool("use_calculated_points", _bUseAlreadyCountedPoints);

                    Type = (nmProjDataExchangeType)xnd.GetAttributeInt("type", (int)Type);

                    // Models are cleared and rebuilt in file order. A file without "models" leaves
                    // the project with none.
                    Models.Clear();
                    var xndModels = xnd.Element("models");
                    if (xndModels != null)
                    {
                        foreach (var xndModel in xndModels.Elements("model"))
                        {
                            Models.Add(new nmModelInfo().FromXml(xndModel, null));
                        }
                    }

                    // Tasks are read only with the Tasks flag, mirroring ToXml: each "task" child
                    // gives a task with the id and name written there.
                    if ((CurrentXmlStorageFlags & XmlStorageFlags.Tasks) != 0)
                    {
                        var xndTasks = xnd.Element("tasks");
                        if (xndTasks != null)
                        {
                            Tasks.Clear2();
                            foreach (var xndTask in xndTasks.Elements("task"))
                            {
                                Tasks.Add(new nmTaskInfo { ID = xndTask.GetAttributeUInt("id"), Name = xndTask.GetAttributeString("name") });
                            }
                        }
                    }

                    // Presentation settings are read only with the ParamStudies flag. Without it,
                    // the current values remain.
                    if ((CurrentXmlStorageFlags & XmlStorageFlags.ParamStudies) != 0)
                    {
                        var xndParamStudies = xnd.Element("param_studies");
                        if (xndParamStudies != null)
                        {
                            ParamStudioCurrentPresentation = (RestCurVisPresentation)xndParamStudies.GetAttributeInt("view_mode", (int)ParamStudioCurrentPresentation);
                            ParamStudioCurrentTracksVisible = xndParamStudies.GetAttributeBool("show_tracks", ParamStudioCurrentTracksVisible);
                        }
                    }

                    iGUIRecivePort = xnd.GetAttributeInt("prog_port", iGUIRecivePort);
                    // The casts do not check that the integer is a defined member of the enum.
                    // Whatever number the file holds is stored as it is.
                    _mode = (nmProjectMode)xnd.GetAttributeInt("proj_mode", (int)_mode);
                    CPUMasterNodeDefPortVal = xnd.GetAttributeInt("pm_default_master_port", CPUMasterNodeDefPortVal);
                    CPUSlaveNodeDefPortVal = xnd.GetAttributeInt("pm_default_slave_port", CPUSlaveNodeDefPortVal);
                    CoresLoadMode = (CoresLoadModes)xnd.GetAttributeInt("pm_cores_usage_mode", (int)CoresLoadMode);
                    StoragePrivatePath = xnd.GetAttributeString("templates_private_storage", StoragePrivatePath);
                    StoragePublicPath = xnd.GetAttributeString("templates_public_storage", StoragePublicPath);
                    SafeFileCreateFolderPerCallIndex = xnd.GetAttributeBool("saved_file_nested_storage", SafeFileCreateFolderPerCallIndex);
                    SafeFileDeleteForNonPareto = xnd.GetAttributeBool("saved_file_delete_non_optimal", SafeFileDeleteForNonPareto);
                    // Returns this instance so that calls can be chained, for example new
                    // nmProjInfoCls().FromXml(x).
                    return this;
                }
                finally
                {
                    CurrentXmlStorageFlags = XmlStorageFlags.None;
                }
            }
        }

        /// <summary>
        /// Saves the project to an XML file
        /// </summary>
        /// <param name="path">Project's output path</param>
        /// <param name="flags"></param>
        /// <returns>Path to the file with the project
        /// </returns>
        public string SaveToXmlFile(string path = null, XmlStorageFlags flags = XmlStorageFlags.All)
        {
            // With no path given, the file name is taken from ProjFilePath with its extension
            // replaced. For example "D:\work\calc.opm" becomes "D:\work\calc.pxml". If neither
            // path is set, an exception is thrown.
            if (string.IsNullOrWhiteSpace(path))
            {
                if (string.IsNullOrWhiteSpace(ProjFilePath))
                {
                    throw new Exception("Сan't save in xml because the path is not specified in the argument or in the project.");
                }
                else
                {
                    path = Path.Combine(Path.GetDirectoryName(ProjFilePath), Path.GetFileNameWithoutExtension(ProjFilePath) + PxmlFileExtension);
                }
            }
            // The whole project is built into the document before anything is written, so an
            // exception from ToXml leaves the file on disk untouched.
            var doc = new XDocument(ToXml(flags));
            // An existing file at this path is overwritten.
            doc.Save(path);
            return path;
        }
        /// <summary>
        /// Loads project from a file with extraction from it project information in this <see cref="nmProjInfoCls"/> object. If field <see cref="ProjFilePath" /> is correct, then it is possible to call this function without argument at all.
        /// </summary>
        /// <param name="path">Path which contains XML file with project. It could be NULL, if field <see cref="ProjFilePath" /> is correct, then it is possible to call this function without argument at all.</param>
        /// <param name="flags"></param>
        public nmProjInfoCls LoadFromXmlFile(string path = null, XmlStorageFlags flags = XmlStorageFlags.All)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                if (string.IsNullOrWhiteSpace(ProjFilePath))
                {
                    throw new Exception("Сan't save in xml because the path is not specified in the argument or in the model");
                }
                else
                {
                    // Uses the same default as SaveToXmlFile, so a save and a load without
                    // arguments refer to the same .pxml file.
                    path = Path.Combine(Path.GetDirectoryName(ProjFilePath), Path.GetFileNameWithoutExtension(ProjFilePath) + PxmlFileExtension);
                }
            }
            XDocument loadedData = XDocument.Load(path);

            // The root element must be named "project". Any other root makes Element return null,
            // and FromXml then returns null without changing the project.
            return FromXml(loadedData.Element(DefaultXmlName), flags);
        }
        #endregion
        public string SaveToOpmxFile(Control parent = null, string path = null, XmlStorageFlags flags = XmlStorageFlags.All)
        {
            // The cast to string chooses the overload that copies a report file. A null name means
            // no report is written.
            return SaveToOpmxFile(parent, path, flags, null, null, null, (string)null);
        }
        public string SaveToOpmxFile(Control parent, string path, XmlStorageFlags flags, nmModelInfo[] saveModels, string[] fileFilters, Bitmap projChartImage, FlowDocument report)
        {
            // The callback receives the destination path for the report and decides on its own
            // whether to write anything there. With a null report, nothing is written.
            return SaveToOpmxFile(path, flags, saveModels, fileFilters, projChartImage, reportDstFile =>
            {
                if (report == null)
                {
                    return;
                }

                // With no parent given, the active form is used as the owner. When that is null
                // too, the case is logged and the PDF export is skipped, so only the error message
                // is shown.
                var pan = parent == null ? Form.ActiveForm : parent;
                AddToLogAssertIf(nameof(SaveToOpmxFile), pan == null);

                // A failed export only shows a message; it does not stop the archive from being
                // saved or returned.
                if (!(pan != null && new PdfReporter(_log).SavePdfFromFlowDocument(pan, report, reportDstFile)))
                {
                    nmMessageBox.ShowError(pan, "Не удалось сохранить файл с отчетом по пути:\r\n" + reportDstFile, "Выгрузка файла отчета");
                }
            });
        }
        public string SaveToOpmxFile(Control parent, string path, XmlStorageFlags flags, nmModelInfo[] saveModels, string[] fileFilters, Bitmap projChartImage, string reportSrcFile)
        {
            return SaveToOpmxFile(path, flags, saveModels, fileFilters, projChartImage, reportDstFile =>
            {
                // An empty or null source name means no report is wanted. It is not treated as an
                // error.
                if (string.IsNullOrEmpty(reportSrcFile))
                {
                    return;
                }

                var pan = parent == null ? Form.ActiveForm : parent;
                AddToLogAssertIf(nameof(SaveToOpmxFile), pan == null);

                // A missing source file shows an error and skips the copy. The archive is still
                // saved.
                if (!File.Exists(reportSrcFile))
                {
                    nmMessageBox.ShowError(pan, "По указанному пути отсутствует файл с отчетом:\r\n" + reportSrcFile, "Выгрузка файла отчета");
                    return;
                }

                try
                {
                    // The destination report is overwritten if it already exists.
                    nmShared.nmPath.FileCopy(reportSrcFile, reportDstFile, true);
                }
                catch (Exception ex)
                {
                    // A failed copy is reported to the user and is not rethrown, so the outer save
                    // still completes.
                    nmMessageBox.ShowError(pan, "Не удалось сохранить файл с отчетом по пути:\r\n" + reportSrcFile + "\r\n" + ex.Message, "Выгрузка файла отчета");
                }
            });
        }
    }
}
