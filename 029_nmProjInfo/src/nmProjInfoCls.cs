using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Windows.Documents;

using nmWinControls;
using nmShared;
#if false // namespaces of another version, which no built file holds and the members built here do not use
using nmShared.Local;
#endif
using nmSharedConst;
using nmOptimizerLib;
using nmTextView;

using iosoLog;

using System.Xml.Linq;
using System.Windows;
using System.ComponentModel;
using static nmWinControls.nmMessageBox;
using Microsoft.Win32;

namespace nmProjInfo {
	/// <summary>
	/// Класс, описывающий проект
	/// На основе класса строятся отдельные файлы проекта (*.opm)
	/// </summary>
#if false // repeat of nmProjInfoCls.LayoutsAndTasks.cs
	[Serializable()]
#endif
	public partial class nmProjInfoCls : InmSerializeHelperSite, ISerializable
	{
#if false // repeat of nmProjInfoCls.Xml.cs
        public string Password = "PASSWORD_PLACEHOLDER";
        public bool ProtectedProjSettingsVisible = false;
#endif

        #region Стандартные видимые идентификаторы строк

#if false // repeat of nmProjInfoCls.Xml.cs
        // Идентификаторы
        public const uint IdInvalid = 0;                // Неинициализированная строка
        /// <summary>
        /// This has the same value as IdInvalid, so a test against either one also matches the
        /// other.
        /// </summary>
        public const uint IdProtocolPointDeleted = 0;   // Для не сохраненных точек протокола

        //Специальные id
        public const uint IdParamStudioTaskBase = 0xFFFF9560;
        public const uint IdParamStudio = 0xFFFFFFFF;
        public const uint IdParamStudioRecalculation = 0xFFFFFFFE;
        public const uint IdParamStudioSelective = 0xFFFFFFFD;
        public const uint IdParamStudioAllPoints = 0xFFFFFFFC;

        protected uint m_uiIdCurMaxValue;                           // Текущий максимальный id строки
        public uint _inputStringIdCurMaxValue = 0;                    // Текущий максимальный id строки для входных данных: имени параметров
        public uint _outputStringIdCurMaxValue = 0;                   // Текущий максимальный id строки для выходных данных: имени целевых функций и ограничений
#endif
        public uint _outarrStringIdCurMaxValue = 0;                   // Текущий максимальный id строки для выходных данных протокола: имен переменных
#if false // repeat of nmProjInfoCls.Xml.cs
        public uint _sharedStringIdCurMaxValue = 0;                    // Текущий максимальный id строки для общих данных: имен задач
#endif

        #region Специальные константы
#if false // repeat of nmProjInfoCls.Xml.cs
        public const string OpmFileExtension = ".opm";
        public const string PopmFileExtension = ".popm";
        public const string PxmlFileExtension = ".pxml";
        public const string OpmxFileExtension = ".opmx";

        public const string DefaultXmlName = "project";
#endif
        #endregion


        #endregion

#if false // repeat of nmProjInfoCls.Xml.cs
        public bool IsDemoVersion = false;							// Это проект созданный демо-версией
		public string Name;											// Название проекта
		public string Description;									// Описание проекта
        public string ProgramVersion;                               // Версия программы, в которой был сохранен проект
        public string ProgramLicense;                               // Уровень лицензии, для которой доступен проект
#endif

        #region ActiveProject
        #region сохранение состояния проекта-backup do  сохранения на диск (для функции undo)
#if false // repeat of nmProjInfoCls.Xml.cs
        public static nmProjInfoCls ActiveProject { 
            get => _activeProject;
            set {
                // Assigning a different project drops the stored undo copy, so ActiveProjectOld
                // never holds a copy of another project. Assigning the same instance again keeps
                // the copy.
                if (value != ActiveProject) {  _oldActiveProject = null; }
                _activeProject = value; 
            } 
        }

        public static nmProjInfoCls ActiveProjectOld => _oldActiveProject;

        public static void ActiveProjectStoreOld() {
            // Dirty tracking is switched off while the copy is made. The previous setting is
            // restored afterwards, also when CreateCopy throws, because the exception is caught
            // and logged. On failure _oldActiveProject keeps its previous value, since the
            // assignment never runs.
            bool bkpIgnoreDirty = IgnoreDirty;
            _ignoreDirty = true;
            try {
                _oldActiveProject = ActiveProject != null ? ActiveProject.CreateCopy() : null;
            } catch (Exception ex) { AddToLog("ActiveProjectStoreOld", ex, true); }
            IgnoreDirty = bkpIgnoreDirty;
        }
#endif
        #endregion
        #endregion

        #region Работа с XML

#if false // repeat of nmProjInfoCls.Xml.cs
        [NonSerialized] public bool bRefresh = false;
        /// <summary>
        /// The comparison ignores case, for example ".OPMX" matches. The extension must include the
        /// leading dot, as Path.GetExtension returns it.
        /// </summary>
        public static bool IsOpmxExtension(string ext) {
            return (!string.IsNullOrEmpty(ext) && string.Compare(ext, OpmxFileExtension, true) == 0);
        }
        /// <summary>
        /// An empty or null path, or a path without an extension, gives false.
        /// </summary>
        public static bool IsProjFileOpmx(string path) {
            return (!string.IsNullOrEmpty(path) && IsOpmxExtension(Path.GetExtension(path)));
        }
        public static bool IsProjFilePxml(string path) {
            // Matching ignores case, so "A.PXML" counts as a .pxml file.
            return (!string.IsNullOrEmpty(path) && Path.GetExtension(path).Equals(PxmlFileExtension, StringComparison.InvariantCultureIgnoreCase));
        }
        public static bool IsProjFileOpm(string path) {
            return (!string.IsNullOrEmpty(path) && Path.GetExtension(path).Equals(OpmFileExtension, StringComparison.InvariantCultureIgnoreCase));
        }
        public static bool IsProjFilePopm(string path) {
            return (!string.IsNullOrEmpty(path) && Path.GetExtension(path).Equals(PopmFileExtension, StringComparison.InvariantCultureIgnoreCase));
        }


        /// <summary>
        /// The current graph and grid are kept only in memory and are not part of any saved form of
        /// the project.
        /// </summary>
#if false // repeat of nmProjInfoCls.Xml.cs
        [NonSerialized] private object _oCurrentGraph, _oCurrentGrid;
#endif
        [NonSerialized] public bool bIsProtocolFullUpdateIsRequired = false;

        /// <summary>
        /// Формировать cнепшот набора результатов и сохранять его в определенную папку на диске
        /// </summary>
        public bool bSaveSnapshot2Disk = false;
        /// <summary>
        /// Формировать cнепшот набора результатов и отправлять его в письмо на указанные адреса
        /// </summary>
        public bool bSendSnapshot2Email = false;
        /// <summary>
        /// Тип формируемого снепшота
        /// </summary>
        public nmSnapshotType SnapshotType;

        /// <summary>
        /// Файл .xsl с указанием порядка обновления генерируемого заново XML с текущим состоянием проекта.
        /// Используется для перегенирения отчетов и графиков в OptiCAD под видом external
        /// при формировании полных снепшотов.
        /// </summary>
        public bool bUseExternalXSLTransormForSnapshotXMLData = false;

        /// <summary>
        /// Имя файла внешнего документа с указанием правил трансформации XML-снепшота
        /// </summary>
        public string sExternalXSLFileName = null;
        /// <summary>
        /// снепшот-проект, открытый через *.popm, т.е. он не имеет связи с исходным проектом
        /// </summary>
        public bool IsSnapshotProject = false;
#endif

        #region Это информация для прокрутки браузера проекта. Не требующая сохранения.
#if false // repeat of nmProjInfoCls.Xml.cs
        /// <summary>
        /// Written and read as proj_settings_tree_scroll_pos, and only when the GUI flag is set.
        /// </summary>
        public double _dKoef;
#endif
        #endregion

        #region Настройки расчетной среды для проекта
#if false // repeat of nmProjInfoCls.Xml.cs
        /// <summary>
        /// Использовать ли внешний модуль визуализации результатов после расчета.
        /// Позволяет при нажатии на кнопку расчета перехватить результаты расчета и загрузить в внешнюю программу.
        /// Используется, например, для программы-витрины результатов расчета. которая может загружать ез другой модуль в отдельном процессе.
        /// </summary>
        public bool _bUseResultViewer = false;
        public string _sResultViewerExeName = null;
        public string _sResultViewerExtName = null;
        public string _sResultViewerParamString = null;
        public bool _bUseCalcPostProcessing = false;
        public bool _bUseAlreadyCountedPoints = false;
#endif
        #endregion

#if false // repeat of nmProjInfoCls.Xml.cs
        // Указатель на последний контрол
        [NonSerialized] public object oCurrentOtherCtl;

        public nmProjDataExchangeType Type = nmProjDataExchangeType.DataIn;                  // Тип исследуемой системы

        /// <summary>
        /// Набор значений управляющих параметров  для быстрого анализа
        /// </summary>
        public List<PrmValueDef[]> pvdValsDefList = new List<PrmValueDef[]>();

        /// <summary>
        /// This load flag is not serialized, so every deserialized instance starts as not loaded.
        /// </summary>
        [NonSerialized] public bool bIsParamStudioGraphSettingsLoaded = false;

        // Настройки планшета графиков параметрического исследования
        public bool ParamStudioCurrentTracksVisible = false;
#endif
        public bool StatusSelectivePreCalc = false;
            

        /***************  РАСЧЕТНОЕ ЯДРО  на базе nmProjInfo   ***************/
        /*****              НАСТРОЙКИ И РЕСУРСЫ    ********/


#if false // repeat of nmProjInfoCls.NestedTypes.cs, nmProjInfoCls.Xml.cs
        /// <summary>
        /// Выбранный расчетный узел (хост)
        /// На нем будет запущено расчетное ядро
        /// </summary>
        public nmCPUDef SelectedCPU;

        /// <summary>
        /// Синхронизированная задача для взаимного обмена в распределенном режиме
        /// Задача должна быть одна на текущий проект для того, 
        /// чтобы производить обмен параметрическими исследованиями одной задачи.
        /// </summary>
        nmTaskInfo _sharedSynchronizedTask;

        /// <summary>
        /// Путь к файлу с текущим проектом на диске
        /// </summary>
        [NonSerialized]
        public string ProjFilePath = null;
        /// <summary>
        /// Каждый .safe файл будет сохранен в отдельную поддиректорию для сохранения номера вызова
        /// Создавать только в том случае, если номер вызова существует
        /// </summary>
        public bool SafeFileCreateFolderPerCallIndex = true;
        /// <summary>
        /// Для параметрических расчетов удалять все файлы не попавшие в множество Парето.
        /// Выгружаются только последние файлы.
        /// </summary>
        public bool SafeFileDeleteForNonPareto = false;
        /// <summary>
        /// Идентификатор сценария, который был выбран до переключения в режим селективных расчетов
        /// </summary>
        public uint ParametricStudyIdBeforeSwitchingToSelectiveMode = 0;

        /// <summary>
        /// InData is excluded from binary serialization and never written to XML, so it is empty
        /// after a load or a copy.
        /// </summary>
        [NonSerialized]
        public AMDataIn InData;
        [NonSerialized]
        nmLog _logCalcCore = null;
        [NonSerialized]
        int _coreNumber = 0;          // Номер ядра старт от 0 до x

        /// <summary>
        /// Флаги сериализации/десериализации, которые влияют на состав данных в XML.
        /// Используются для сокращения объёма XML-сериализации как самих проектов, так и их копий.
        /// </summary>
        [Flags]
          public enum XmlStorageFlags : uint {
            None = 0,
            /// <summary>
            /// Сохраняющиеся между запусками программы расчетной среды параметры, GUI
            /// </summary>
            GUI = 0x1,
            /// <summary>
            /// Общие компоненты проекта: идентификатор, информация о проекте, ...
            /// </summary>
            Core = 0x2,
            /// <summary>
            /// Задачи и выбранные расчетные модели
            /// </summary>
            Tasks = 0x4,
            /// <summary>
            /// Параметрические исследования: графики, задачи
            /// </summary>
            ParamStudies = 0x8,
            /// <summary>
            /// Расчетный протокол
            /// </summary>
            CalcProtocol = 0x10,
            /// <summary>
            /// Копия проекта
            /// </summary>
            IsCopy = (Core  | Tasks | ParamStudies | CalcProtocol),
            /// <summary>
            /// Все компоненты
            /// </summary>
            All = (GUI | Core | Tasks | ParamStudies | CalcProtocol),
        };

        /// <summary>
        /// Сохранить данные проекта в XML
        /// </summary>
        public XElement ToXml(XmlStorageFlags flags = XmlStorageFlags.All, XElement xndParent = null, string name = DefaultXmlName) {
            // ToXml and FromXml lock the same instance, so a save and a load of one project cannot
            // interleave.
            lock (this) {
                // CurrentXmlStorageFlags holds the requested flags only while serialization runs.
                // The finally block resets it to None, also after an exception.
                CurrentXmlStorageFlags = flags;
                try {
                    XElement xndProject = new XElement(name);

                    xndProject.Add(new XAttribute("protect_proj_settings", ProtectedProjSettingsVisible));

                    // Информация о таблице строк
                    xndProject.Add(new XAttribute("last_uid", m_uiIdCurMaxValue));
                    XElement xndStrIds = new XElement("sids");
                    foreach (KeyValuePair<uint, string> item in _stringIDStorage) {
                        XElement xndStr = new XElement("property");
                        xndStr.Add(new XAttribute("uid", item.Key));
                        xndStr.Add(new XAttribute("sid", item.Value));
                        xndStrIds.Add(xndStr);
                    }
                    xndProject.Add(xndStrIds);
                    // Only the input and output counters are stored next to last_uid.
                    xndProject.Add(new XAttribute("last_uid_in", _inputStringIdCurMaxValue));
                    xndProject.Add(new XAttribute("last_uid_out", _outputStringIdCurMaxValue));

                    // Дополнительные свойства
                    XElement xndExProp = new XElement("properties");
                    foreach (var exprop in ExProperties) {
                        XElement xnd = new XElement("property");
                        xnd.Add(new XAttribute("name", exprop.Key));
                        // A null value is saved as a property element with no value child. FromXml
                        // turns that back into null.
                        if (exprop.Value != null)
                            xnd.AddElementString("value", exprop.Value);
                        xndExProp.Add(xnd);
                    }
                    xndProject.Add(xndExProp);

                    // Общие свойства проекта
                    xndProject.Add(new XAttribute("demo", IsDemoVersion));
                    // Name stays null for a project that was never named; AddAttributeString, like
                    // the calls nearby, writes a missing value as "".
                    xndProject.AddAttributeString("name", Name);
                    xndProject.AddElementString("description", Description);
                    xndProject.AddAttributeString("prog_version", ProgramVersion);
                    xndProject.AddAttributeString("prog_license", ProgramLicense);

                    xndProject.Add(new XAttribute("proj_version", InternalVersion));	// Версия проекта
                    // proj_id is saved in every mode, copies included, because IsCopy contains
                    // Core and this attribute is not gated by any flag.
                    xndProject.Add(new XAttribute("proj_id", CurrentStorageID));

                    // Автосохранение
                    xndProject.Add(new XAttribute("autosave", bAutoSave));
                    xndProject.Add(new XAttribute("autosave_step", iAutoSaveEveryNum));
                    xndProject.Add(new XAttribute("autosave_delay", AutoSaveDelay));

                    XElement xndSnapshot = new XElement("snapshot");
                    // sSnapshotName goes into a plain XAttribute, so it must not be null when the
                    // project is saved.
                    xndSnapshot.Add(new XAttribute("name", sSnapshotName));
                    xndSnapshot.Add(new XAttribute("delay", iCreateSnapshotEveryMin));
                    xndSnapshot.Add(new XAttribute("save_to_storage", bSaveSnapshot2Disk));
                    xndSnapshot.AddAttributeString("storage_folder", sSnapshotSaveFolder);
                    xndSnapshot.Add(new XAttribute("send_by_mail", bSendSnapshot2Email));
                    XElement xndMailSender = new XElement("mail");
                    xndSnapshot.AddAttributeString("recipient", sSnapshotSendToEmail);
                    xndSnapshot.AddAttributeString("sender", sSnapshotSendFromEmail);
                    xndSnapshot.AddAttributeString("sender_server", sSnapshotSMTPServer);
                    xndSnapshot.Add(new XAttribute("sender_server_port", iSnapshotSMTPServerPort));
                    xndSnapshot.Add(new XAttribute("sender_use_ssl", bSnapshotEMailUseSSL));
                    xndSnapshot.Add(xndMailSender);
                    xndSnapshot.Add(new XAttribute("type", (int)SnapshotType));
                    xndSnapshot.Add(new XAttribute("use_user_xsl", bUseExternalXSLTransormForSnapshotXMLData));
                    xndSnapshot.AddAttributeString("user_xsl_file", sExternalXSLFileName);
                    xndSnapshot.AddAttributeString("status_xml", sSnapshotStatusXML);
                    xndSnapshot.Add(new XAttribute("use", IsSnapshotProject));
                    xndProject.Add(xndSnapshot);

                    // Only GUI, Tasks and ParamStudies are tested here. Every other part, models
                    // included, is always written.
                    if ((CurrentXmlStorageFlags & XmlStorageFlags.GUI) != 0) { 
                        // This goes into a plain XAttribute, so it must not be null whenever the
                        // GUI flag is set.
                        xndProject.Add(new XAttribute("proj_settings_tree_nodes_exp_state", _sProjStngsTreeViewExpStatus));
                        xndProject.Add(new XAttribute("proj_settings_tree_scroll_pos", _dKoef));
                    }
    
                    XElement xndRVs = new XElement("result_viewers");
                    foreach (var rv in ResultViewers) {
                        rv.ToXml(xndRVs, "result_viewer");
                    }
                    xndProject.Add(xndRVs);
                    XElement xndCalcPostProcessing = new XElement("post_processing");
                    xndCalcPostProcessing.Add(new XAttribute("use", _bUseCalcPostProcessing));
                    xndCalcPostProcessing.AddAttributeString("exe",          _sCalcPostProcessingExeName);
                    xndCalcPostProcessing.AddAttributeString("command_line", _sCalcPostProcessingParamString);
                    xndProject.Add(xndCalcPostProcessing);
                    xndProject.Add(new XAttribute("use_calculated_points", _bUseAlreadyCountedPoints));

                    // Тип исследуемой системы
                    xndProject.Add(new XAttribute("type", (int)Type));

                    // Модели
                    XElement xndModels = new XElement("models");
                    // Models are written regardless of flags. In FromXml the list is rebuilt from
                    // the "model" children in file order.
                    foreach (var model in Models) {
                        // Сохранение свойств модели
                        model.ToXml(xndModels, true, wrapInChild: false, wrapInElement: false, "model");
                    }
                    xndProject.Add(xndModels);

                    // Сохранение задач
                    if ((CurrentXmlStorageFlags & XmlStorageFlags.Tasks) != 0) {
                        XElement xndTasks = new XElement("tasks");
                        foreach (nmTaskInfo tsk in Tasks) {
                            tsk.ToXml(xndTasks, "task");
                        }
                        xndProject.Add(xndTasks);
                    }

                    // Параметрические исследования 
                    if ((CurrentXmlStorageFlags & XmlStorageFlags.ParamStudies) != 0) {
                        XElement xndParamStud = new XElement("param_studies");            // Параметрическое исследование
                        xndParamStud.Add(new XAttribute("view_mode", (int)ParamStudioCurrentPresentation));
                        xndParamStud.Add(new XAttribute("show_tracks", ParamStudioCurrentTracksVisible));
                        xndProject.Add(xndParamStud);
                    }

                    // Протокол расчетных точек выполнен в режиме расчетного ядра
                    // Данные, которые требуются для поддержки монитора проекта и расчетного ядра
                    xndProject.Add(new XAttribute("prog_port", iGUIRecivePort));     			// Получения данных порт GUI (GUI может работать в распределенном режиме)
                    xndProject.Add(new XAttribute("proj_mode", (int)_mode));					// Режим запуска (расчет, распределенный расчет, )

                    // Параметры расчетного ядра
                    xndProject.Add(new XAttribute("pm_default_master_port", CPUMasterNodeDefPortVal));  // CPU - central processor unit (хабы-центральные процессоры)
                    xndProject.Add(new XAttribute("pm_default_slave_port", CPUSlaveNodeDefPortVal));
                    xndProject.Add(new XAttribute("pm_cores_usage_mode", (int)CoresLoadMode));

                    // Ресурсы
                    xndProject.AddAttributeString("templates_private_storage", StoragePrivatePath);
                    xndProject.AddAttributeString("templates_public_storage", StoragePublicPath);

                    xndProject.Add(new XAttribute("saved_file_nested_storage", SafeFileCreateFolderPerCallIndex));
                    xndProject.Add(new XAttribute("saved_file_delete_non_optimal", SafeFileDeleteForNonPareto));

                    return xndProject;

                } finally {
                    CurrentXmlStorageFlags = XmlStorageFlags.None;
                }

            }
        }

        public nmProjInfoCls FromXml(XElement xnd, XmlStorageFlags flags = XmlStorageFlags.All) {
            // A null element leaves the project untouched and returns null instead of this.
            if (xnd == null)
                return null;

            lock (this) {
                CurrentXmlStorageFlags = flags;
                try {
                    ProtectedProjSettingsVisible = xnd.GetAttributeBool("protect_proj_settings", ProtectedProjSettingsVisible);

                    // Информация о таблице строк
                    m_uiIdCurMaxValue = xnd.GetAttributeUInt("last_uid", m_uiIdCurMaxValue);
                    // Lists and tables are cleared before reading, so a missing section leaves
                    // them empty. Scalar fields instead take their current value as the fallback
                    // and keep it when the attribute is absent.
                    _stringIDStorage.Clear();
                    XElement xndStrIds = xnd.Element("sids");
                    if (xndStrIds != null) {
                        foreach (XElement xnd2 in xndStrIds.Elements("property")) {
                            // A property without uid is read as 0, the same value as IdInvalid.
                            uint uid = xnd2.GetAttributeUInt("uid", 0);
                            // On a duplicate uid the first entry wins. Later ones are logged and
                            // dropped.
                            if (_stringIDStorage.ContainsKey(uid)) {
                                AddToLog($"Ключ уже существует в списке sids: {uid}", false);
                            } else {
                                _stringIDStorage.Add(uid, xnd2.GetAttributeString("sid", null));
                            }
                        }
                    }
                    _inputStringIdCurMaxValue = xnd.GetAttributeUInt("last_uid_in", _inputStringIdCurMaxValue);
                    _outputStringIdCurMaxValue = xnd.GetAttributeUInt("last_uid_out", _outputStringIdCurMaxValue);

                    // Дополнительные свойства
                    ExProperties.Clear();
                    XElement xndExProp = xnd.Element("properties");
                    if (xndExProp != null) {
                        foreach (XElement el in xndExProp.Elements("property")) {
                            string key = el.GetAttributeString("name", null);
                            // On a duplicate property name the first value is kept. Later ones are
                            // only logged.
                            if (ExProperties.ContainsKey(key)) {
                                AddToLog($"Ключ уже существует в списке properties: {key}", false);
                            } else {
                                XElement xndValue = el.Element("value");
                                // A missing value element loads as null. This matches ToXml, which
                                // omits the element for a null value, so null values survive a
                                // round trip.
                                ExProperties.Add(key, xndValue == null ? null : xndValue.Value);

                            }
                        }
                    }

                    IsDemoVersion   = xnd.GetAttributeBool("demo", IsDemoVersion);
                    Name            = xnd.GetAttributeString("name", Name);
                    XElement xndDescription = xnd.Element("description");
                    // Description is only replaced when the element exists. A file without it
                    // keeps the current text.
                    if (xndDescription != null)
                        Description = xndDescription.Value;
                    ProgramVersion = xnd.GetAttributeString("prog_version", ProgramVersion);
                    ProgramLicense = xnd.GetAttributeString("prog_license", ProgramLicense);

                    InternalVersion = xnd.GetAttributeInt("proj_version", InternalVersion);           // Версия проекта
                    CurrentStorageID = xnd.GetAttributeString("proj_id", CurrentStorageID);

                    // Автосохранение
                    bAutoSave       = xnd.GetAttributeBool("autosave", bAutoSave);
                    iAutoSaveEveryNum = xnd.GetAttributeInt("autosave_step", iAutoSaveEveryNum);
                    AutoSaveDelay   = xnd.GetAttributeInt("autosave_delay", AutoSaveDelay);

                    XElement xndSnapshot = xnd.Element("snapshot");
                    if (xndSnapshot != null) {
                        sSnapshotName           = xndSnapshot.GetAttributeString("name", sSnapshotName);
                        iCreateSnapshotEveryMin = xndSnapshot.GetAttributeInt("delay", iCreateSnapshotEveryMin);
                        bSaveSnapshot2Disk      = xndSnapshot.GetAttributeBool("save_to_storage", bSaveSnapshot2Disk);
                        sSnapshotSaveFolder     = xndSnapshot.GetAttributeString("storage_folder", sSnapshotSaveFolder);
                        bSendSnapshot2Email     = xndSnapshot.GetAttributeBool("send_by_mail", bSendSnapshot2Email);
                        XElement xndMailSender  = xndSnapshot.Element("mail");
                        sSnapshotSendToEmail    = xndSnapshot.GetAttributeString("recipient", sSnapshotSendToEmail);
                        sSnapshotSendFromEmail  = xndSnapshot.GetAttributeString("sender", sSnapshotSendFromEmail);
                        sSnapshotSMTPServer     = xndSnapshot.GetAttributeString("sender_server", sSnapshotSMTPServer);
                        iSnapshotSMTPServerPort = xndSnapshot.GetAttributeInt("sender_server_port", iSnapshotSMTPServerPort);
                        bSnapshotEMailUseSSL    = xndSnapshot.GetAttributeBool("sender_use_ssl", bSnapshotEMailUseSSL);
                        // Enum values are stored as int, and the cast does not check range. An
                        // unknown number loads as is, and the same holds for Type, _mode and
                        // CoresLoadMode.
                        SnapshotType            = (nmSnapshotType)xndSnapshot.GetAttributeInt("type", (int)SnapshotType); ;
                        bUseExternalXSLTransormForSnapshotXMLData = xndSnapshot.GetAttributeBool("use_user_xsl", bUseExternalXSLTransormForSnapshotXMLData);
                        sExternalXSLFileName    = xndSnapshot.GetAttributeString("user_xsl_file", sExternalXSLFileName);
                        sSnapshotStatusXML      = xndSnapshot.GetAttributeString("status_xml", sSnapshotStatusXML);
                        IsSnapshotProject       = xndSnapshot.GetAttributeBool("use", IsSnapshotProject);
                    }
                    // GUI state is restored only with the GUI flag. A load with IsCopy keeps the
                    // current expansion state and scroll position.
                    if ((CurrentXmlStorageFlags & XmlStorageFlags.GUI) != 0) {
                        _sProjStngsTreeViewExpStatus = xnd.GetAttributeString("proj_settings_tree_nodes_exp_state", _sProjStngsTreeViewExpStatus);
                        _dKoef = xnd.GetAttributeDouble("proj_settings_tree_scroll_pos", _dKoef);
                    }

                    // Viewers are rebuilt from the file, so viewers configured before the load are
                    // discarded.
                    ResultViewers.Clear();
                    XElement xndRVs = xnd.Element("result_viewers");
                    if (xndRVs != null) {
                        foreach (XElement xnd2 in xndRVs.Elements("result_viewer")) {
                            ResultViewers.Add(new iosoResultViewerInfo().FromXml(xnd2));
                        }
                    }
                    XElement xndCalcPostProcessing = xnd.Element("post_processing");
                    if (xndCalcPostProcessing != null) {
                        _bUseCalcPostProcessing = xndCalcPostProcessing.GetAttributeBool("use", _bUseCalcPostProcessing);
                        _sCalcPostProcessingExeName = xndCalcPostProcessing.GetAttributeString("exe", _sCalcPostProcessingExeName);
                        _sCalcPostProcessingParamString = xndCalcPostProcessing.GetAttributeString("command_line", _sCalcPostProcessingParamString);
                    }
                    _bUseAlreadyCountedPoints = xnd.GetAttributeBool("use_calculated_points", _bUseAlreadyCountedPoints);

                    // Тип исследуемой системы
                    Type = (nmProjDataExchangeType)xnd.GetAttributeInt("type", (int)Type);

                    // Список моделей
                    Models.Clear();
                    XElement xndModels = xnd.Element("models");
                    if (xndModels != null) {
                        foreach (XElement xndModel in xndModels.Elements("model")) {
                            // Загрузка свойств модели
                            Models.Add(new nmModelInfo().FromXml(xndModel));
                        }
                    }

                    // Задачи (id и имя, как их пишет ToXml)
                    if ((CurrentXmlStorageFlags & XmlStorageFlags.Tasks) != 0) {
                        XElement xndTasks = xnd.Element("tasks");
                        if (xndTasks != null) {
                            Tasks.Clear2();
                            foreach (XElement xndTask in xndTasks.Elements("task")) {
                                Tasks.Add(new nmTaskInfo { ID = xndTask.GetAttributeUInt("id"), Name = xndTask.GetAttributeString("name") });
                            }
                        }
                    }

                    // Параметрические исследования 
                    if ((CurrentXmlStorageFlags & XmlStorageFlags.ParamStudies) != 0) {
                        XElement xndParamStud = xnd.Element("param_studies");            // Параметрическое исследование
                        if (xndParamStud != null) {
                            ParamStudioCurrentPresentation = (RestCurVisPresentation)xndParamStud.GetAttributeInt("view_mode", (int)ParamStudioCurrentPresentation);
                            ParamStudioCurrentTracksVisible = xndParamStud.GetAttributeBool("show_tracks", ParamStudioCurrentTracksVisible);
                        }
					}

                    // Протокол расчетных точек выполнен в режиме расчетного ядра
                    // Данные, которые требуются для поддержки монитора проекта и расчетного ядра
                    iGUIRecivePort = xnd.GetAttributeInt("prog_port", iGUIRecivePort);     			// Получения данных порт GUI (GUI может работать в распределенном режиме)
                    _mode = (nmSharedConst.nmProjectMode)xnd.GetAttributeInt("proj_mode", (int)_mode);					// Режим запуска (расчет, распределенный расчет, )

                    // Параметры расчетного ядра
                    CPUMasterNodeDefPortVal = xnd.GetAttributeInt("pm_default_master_port", CPUMasterNodeDefPortVal);  // CPU - central processor unit (хабы-центральные процессоры)
                    CPUSlaveNodeDefPortVal = xnd.GetAttributeInt("pm_default_slave_port", CPUSlaveNodeDefPortVal);
                    CoresLoadMode = (CoresLoadModes)xnd.GetAttributeInt("pm_cores_usage_mode", (int)CoresLoadMode);

                    // Ресурсы
                    StoragePrivatePath = xnd.GetAttributeString("templates_private_storage", StoragePrivatePath);
                    StoragePublicPath = xnd.GetAttributeString("templates_public_storage", StoragePublicPath);

                    SafeFileCreateFolderPerCallIndex = xnd.GetAttributeBool("saved_file_nested_storage", SafeFileCreateFolderPerCallIndex);
                    SafeFileDeleteForNonPareto = xnd.GetAttributeBool("saved_file_delete_non_optimal", SafeFileDeleteForNonPareto);

                    // Returning this lets a new instance be created and filled in one expression.
                    return this;
                } finally {
                    CurrentXmlStorageFlags = XmlStorageFlags.None;
                }
            }
        }


        public string SaveToXmlFile(string path = null, XmlStorageFlags flags = XmlStorageFlags.All) {
            if (string.IsNullOrWhiteSpace(path)) {
                if (string.IsNullOrWhiteSpace(ProjFilePath)) {
                    throw new Exception("Сan't save in xml because the path is not specified in the argument or in the project.");
                }
                // The default path is the project file with a .pxml extension in the same folder,
                // for example C:\p\a.opm gives C:\p\a.pxml. A whitespace-only path counts as
                // missing.
                path = Path.Combine(Path.GetDirectoryName(ProjFilePath), Path.GetFileNameWithoutExtension(ProjFilePath) + PxmlFileExtension);
            }
            XDocument xdoc = new XDocument(ToXml(flags, null, DefaultXmlName));
            xdoc.Save(path);
            // The path actually written is returned, which matters when it was derived from
            // ProjFilePath.
            return path;
        }

        public nmProjInfoCls LoadFromXmlFile(string path = null, XmlStorageFlags flags = XmlStorageFlags.All) {
            if (string.IsNullOrWhiteSpace(path)) {
                if (string.IsNullOrWhiteSpace(ProjFilePath)) {
                    throw new Exception("Сan't save in xml because the path is not specified in the argument or in the model");
                }
                // This derives the same .pxml path as SaveToXmlFile, so a save and load without
                // arguments use one file.
                path = Path.Combine(Path.GetDirectoryName(ProjFilePath), Path.GetFileNameWithoutExtension(ProjFilePath) + PxmlFileExtension);
            }
            XDocument xdoc = XDocument.Load(path);
            // The root element must be named "project". Otherwise Element returns null, and
            // FromXml returns null without loading anything.
            return FromXml(xdoc.Element(DefaultXmlName), flags);
        }
#endif
        #endregion

        /// <summary>
        /// Проверка содержит ли хотя бы одна задача отчет по расчетам
        /// в виде записи протокола (строки для финального вывода в xml-файл)
        /// </summary>
        public bool AnyProtocolsExists() {
            bool exist = false;
            // The assignment inside the condition stops at the first non-empty protocol.
            // Parametric study tasks are checked first, and task protocols only when none of those
            // has entries. With no tasks at all the result is false.
            foreach (nmParametricTask prt in ParamStudioTasks) 
                if (exist = (prt.ParamStudioProtocol.Count > 0)) break;
            if (!exist)
                foreach (nmTaskInfo ti in Tasks) 
                    if (exist = (ti.CalcProtocol.Count > 0)) break;
            return exist;
        }

        #region Методы для создания и управления opmx-файлов

#if false // repeat of nmProjInfoCls.Xml.cs
        /// <summary>
        /// Сохранить проект под сжатым наименованием в указанном папке
        /// Опционально выгрузить графики проекта И таблицы результатов
        /// </summary>
        public string SaveToOpmxFile(
            Control parent = null, 
            string path = null, 
            XmlStorageFlags flags = XmlStorageFlags.All
       ) {
            // The (string)null cast is needed because a bare null would match both the
            // FlowDocument overload and the string overload, which would not compile. Choosing the
            // string overload with a null source means no report file is copied into the archive.
            return SaveToOpmxFile(parent, path, flags, null, null, null, (string)null); ;
        }

        /// <summary>
        /// Сохранить проект под сжатым наименованием в указанном папке
        /// фильтр файлов для включения в корневой каталог файла проекта
        /// </summary>
        public string SaveToOpmxFile(
            Control parent, 
            string path,
            XmlStorageFlags flags,
            nmModelInfo[] saveModels,
            string[] fileFilters,
            Bitmap projChartImage,
            FlowDocument report
        ) {
            return SaveToOpmxFile(
                path,
                flags,
                saveModels,
                fileFilters,
                projChartImage,
                (reportDstFile) => {
                    // A null report writes no report file into the archive. reportDstFile is the
                    // destination path chosen by the callee.
                    if (report == null) return;
                    // Without a given parent the active form is used. If there is none, the assert
                    // is logged and the PDF is not produced, but the error is still shown.
                    var ctl = parent == null ? Form.ActiveForm : parent;
                    AddToLogAssertIf("SaveToOpmxFile", (ctl == null));
                    // A PDF failure is shown to the user and not thrown, so the callback returns
                    // normally.
                    if (ctl == null || !new PdfReporter(_log).SavePdfFromFlowDocument(ctl, report, reportDstFile)) {
                        ShowError(ctl, "Не удалось сохранить файл с отчетом по пути:\r\n" + reportDstFile, "Выгрузка файла отчета");
                    }
                }
            );
        }

        /// <summary>
        /// Сохранить проект под сжатым наименованием в указанном папке
        /// фильтр файлов для включения в корневой каталог файла проекта
        /// </summary>
        public string SaveToOpmxFile(
            Control parent,
            string path,
            XmlStorageFlags flags,
            nmModelInfo[] saveModels,
            string[] fileFilters,
            Bitmap projChartImage,
            string reportSrcFile
        ) {
            return SaveToOpmxFile(
                path,
                flags,
                saveModels,
                fileFilters,
                projChartImage,
                (reportDstFile) => {
                    // A null or empty source path means no report file is copied.
                    if (string.IsNullOrEmpty(reportSrcFile)) return;
                    var ctl = parent == null ? Form.ActiveForm : parent;
                    AddToLogAssertIf("SaveToOpmxFile", (ctl == null));
                    // A missing source file is reported and skipped, and no copy is attempted.
                    if (!File.Exists(reportSrcFile)) {
                        ShowError(ctl, "По указанному пути отсутствует файл с отчетом:\r\n" + reportSrcFile, "Выгрузка файла отчета");
                        return;
                    }
                   try {
                        // overwrite: true replaces a report already present at the destination.
                        nmPath.FileCopy(reportSrcFile, reportDstFile, overwrite: true);
                    } catch (Exception ex) {
                       ShowError(ctl, "Не удалось сохранить файл с отчетом по пути:\r\n" + reportSrcFile + "\r\n" + ex.Message, "Выгрузка файла отчета");
                    }
                }
            );
        }
#endif

        #endregion
    }
}
