using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
#if false // namespaces of another version, which no built file holds and the members built here do not use
using nmFunc;
#endif
using System.Drawing;
using nmShared;
using iosoLog;
using norteNo;
using nmMUI;
#if false // namespaces of another version, which no built file holds and the members built here do not use
using iosoMIPGA;
#endif
using System.Text;
#if false // namespaces of another version, which no built file holds and the members built here do not use
using soldeLinShared2Serializer;
#endif
using nmRegMUIConst;
using nmSharedConst;
using System.Drawing.Imaging;
using System.Collections.Concurrent;
using nmOptimizerLib;
using nmWinControls;


namespace nmProjInfo
{
    public partial class nmProjInfoCls: InmSerializeHelperSite, ISerializable
    {
#if false // repeat of nmProjInfoCls.Serialization.cs
        public nmProjInfoCls()
        {
        }

        protected nmProjInfoCls(SerializationInfo info, StreamingContext context) : this()
        {
            // ВНИМАНИЕ: нельзя корректировать _idCurrentParamTask до завершения выполнения функции
            // поскольку это поле сериалиируется позже при помощи nmSerializeHelper.Serialize(..)
            // если это сделать, то сериализоваться будет неверное значение.

            nmSerializeHelper.Deserialize(this, info, context, this);

            // ВНИМАНИЕ - это поле надо считывать отдельно, потому что оно может наличествовать, а может и нет.
            try
            {
                _idCurrentParamTask = info.GetUInt32("idCurrentParamTask");
            }
            catch (SerializationException ex)
            {
                AddToLog("nmProjInfoCls. Десериализация. Не найдено поле idCurrentParamTask.", ex, true);
                _idCurrentParamTask = IdParamStudio;
            }

            if (ResultViewers == null)
                ResultViewers = new List<iosoResultViewerInfo>();

            // переносим пути к программам визуализации
            ResultViewerAdd(_bUseResultViewer, _sResultViewerExeName, _sResultViewerExtName, _sResultViewerParamString, null);
            _bUseResultViewer = false;
            _sResultViewerExeName = null;
            _sResultViewerExtName = null;
            _sResultViewerParamString = null;
        }

        ~nmProjInfoCls()
        {
        }
#endif
		
		#region ISerializable impl
#if false // repeat of nmProjInfoCls.Serialization.cs
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("idCurrentParamTask", this.idCurrentParamTask);
            nmSerializeHelper.Serialize(this, info, context, null);
        }
#endif
        #endregion

        #region Additional Interface definition
#if false // repeat of nmProjInfoCls.Serialization.cs
        public object oCurrentGraph
        {
            get
            {
                return _oCurrentGraph;
            }
            set
            {
                _oCurrentGraph = value;
            }
        }
        public object oCurrentGrid
        {
            get
            {
                return _oCurrentGrid;
            }
            set
            {
                _oCurrentGrid = value;
            }
        }
#endif
        #endregion

#if false // repeat of nmProjInfoCls.Serialization.cs
        public List<iosoResultViewerInfo> ResultViewers = new List<iosoResultViewerInfo>();
        public string _sCalcPostProcessingExeName = "";
        public string _sCalcPostProcessingParamString = "{0}";

        public List<nmDeploymentDestinationInfo> _DeploymentDestinations = new List<nmDeploymentDestinationInfo>();

        public UILayout Layout = new UILayout();

        public Dictionary<uint, Dictionary<uint, ModelStatus>> CalcStatistics = new Dictionary<uint, Dictionary<uint, ModelStatus>>();
         
        public Dictionary<uint, string> _stringIDStorage = new Dictionary<uint, string>();
        public ThreadSafeSharedValueManager _ps_shared_values = new ThreadSafeSharedValueManager();


        public nmTaskInfo SharedSynchronizedTask
        {
            get
            {
                if (_sharedSynchronizedTask == null)
                {
                    int countIn = nmTaskParamHelper.GetInputParamsCount(this);
                    int countOut = nmTaskParamHelper.GetOutputParamsCount(this);
                    SharedSynchronizedTask = Default.Task.CreateCopy(false);
                    // делаем синхрон общего назначения, т.к. сразу по параметрам разбираться не с чем
                    SynchronizeTask(SharedSynchronizedTask, countIn, countOut, ResetPredefinedValueOnCreateSharedSynchronizedTask);
                }
                return _sharedSynchronizedTask;             
            }
            set { _sharedSynchronizedTask = value; }
        }

        public iosoModelProcessesList ModelsProcesses = new iosoModelProcessesList();

        public DateTime Date = new DateTime(0);

        public Dictionary<string, string> ExProperties = new Dictionary<string, string>();

        public int InternalVersion = nmVersionConst.IosoProjInternalVersion; //!<  Внутреняя версия файла проекта
        public int CompatiblePreviousVersion = nmVersionConst.IosoCompatiblePreviousVersion;
        public string CurrentStorageID = string.Empty;
        [NonSerialized]
        public nmProjInfoLocker LockObject = new nmProjInfoLocker();
#endif
        [NonSerialized]
        public iosoRunConditions RunConditions = new iosoRunConditions();


        #region автоматическое создание снэпшота

#if false // repeat of nmProjInfoCls.Serialization.cs
        public bool bAutoSave = true;
        public int iAutoSaveEveryNum = 1;
        public int AutoSaveDelay = 5;

        public int iCreateSnapshotEveryMin = 1;
        public string sSnapshotName = "";
        public string sSnapshotSaveFolder = "";
        public string sSnapshotSendToEmail = "";
        public string sSnapshotSendFromEmail = "";
        public string sSnapshotSendFromEmailPassword = "";
        public string sSnapshotSMTPServer = "";
        public int iSnapshotSMTPServerPort = 465;
        public bool bSnapshotEMailUseSSL = true;
        public string sSnapshotStatusXML = "";
#endif
        #endregion

#if false // repeat of nmProjInfoCls.Serialization.cs
        public string _sProjStngsTreeViewExpStatus = "";

        public nmModelInfoCln Models = new nmModelInfoCln();
        public nmTaskInfoCln Tasks = new nmTaskInfoCln();

        public nmProtocolPointCln
                ParamStudioProtocol = new nmProtocolPointCln();
        
        public List<nmParametricTask> ParamStudioTasks = new List<nmParametricTask>();
#endif

        public uint idOldCurrentMainParamTask = uint.MaxValue;

#if false // repeat of nmProjInfoCls.Serialization.cs (the field behind idCurrentParamTask, which is fenced below; there idCurrentParamTask is the field)
        private uint _idCurrentParamTask = uint.MaxValue;
#endif
       
#if false // repeat of nmProjInfoCls.Serialization.cs
        public nmCalcProtocolPointCln
                CalcProtocol = new nmCalcProtocolPointCln();
        public RestCurVisPresentation ParamStudioCurrentPresentation = RestCurVisPresentation.rcvpTableGraph;
        public iosoGraphUnionStoredSettings ParamStudioGraphSettings = new iosoGraphUnionStoredSettings(false);

        public nmFilter CalcProtocolFilter = new nmFilter();
        public nmFilter ParamStudioProtocolFilter = new nmFilter();
        public Dictionary<uint, object> StatusSelectiveValues = new Dictionary<uint, object>();

        [NonSerialized]
        public nmTmpProjInfo TmpProjInfo = new nmTmpProjInfo();
        public nmCrashInfoSettings CrashInfoSettings = new nmCrashInfoSettings();

        //Порт для приёма данных из GUI
        public int iGUIRecivePort = nmLocalClientNetMachineInfo.ciLocalMachinePort;
                
        public nmProjInfoGridStoredSettings GridSettings = new nmProjInfoGridStoredSettings();

        public ArrayList _alCPUArr = new ArrayList();

        [NonSerialized]
        public SortedList UnmovableModelCpuList = new SortedList();

        [NonSerialized]
        private System.Collections.Generic.Dictionary<uint,
            System.Collections.Generic.Dictionary<uint, string>> 
            _transfer_target_model_cache =
        new System.Collections.Generic.Dictionary<uint,
            System.Collections.Generic.Dictionary<uint, 
            string>>();

        public static List<Color> GradientColorsDefault
        {
            get
            {
                return new List<Color>(new Color[]
                {
                    Color.Indigo,
                    Color.Blue,
                    Color.Cyan,
                    Color.Lime,
                    Color.Yellow,
                    Color.Orange,
                    Color.Red,
                });
            }
        }

        [NonSerialized]
        public double GradientBrightness = 128;
        [NonSerialized]
        public bool GradientBlur = true;
        [NonSerialized]
        public List<Color> GradientColors = GradientColorsDefault;

        // тип режима проекта - одиночный процесс или сетевой проект
        // Сделали открытым для совместимости. Открытых полей быть не должно. Использовать свойства.
        public nmSharedConst.nmProjectMode _mode = nmSharedConst.nmProjectMode.OneProcessMode;
        // выбранный Master из числа доступных
        public int CPUMasterNodeDefPortVal = nmSharedConst.nmLocalServerNetMachineInfo.ciLocalMachinePort;
        public int CPUSlaveNodeDefPortVal = nmSharedConst.nmLocalServerNetMachineInfo.ciLocalMachinePort + 100;

        public iosoAgentInfoManager AgentInfoManager = new iosoAgentInfoManager();

        public CoresLoadModes CoresLoadMode = CoresLoadModes.Adaptive;

        public nmSharedConst.nmProjectMode Mode
        {
            get
            {
                return _mode;
            }
            set
            {
                if (_mode == value)
                    return;
                _mode = value;
            }
        }
#endif

        [NonSerialized]
        public bool ResetPredefinedValueOnCreateSharedSynchronizedTask = true;                  
        
#if false // repeat of nmProjInfoCls.Serialization.cs
        [NonSerialized]
        public bool SafeFileModeIsActive = true;
        public nmGraphSettings GraphSettingsSelectiveMode = new nmGraphSettings();

        [NonSerialized]
        public iosoProjectDataPoint CurrentPoint = iosoProjectDataPoint.GenerateDefaultDataPoint(null);

        public Dictionary<string, nmShared.IConnectionInfo> 
            Connections = new Dictionary<string, nmShared.IConnectionInfo>();

        [NonSerialized]
        private Dictionary<int, ParametricStudyPointSource>
            _mapParametricStudyAllPoints = 
            new Dictionary<int, ParametricStudyPointSource>();

        public string StoragePrivatePath = "";
        public string StoragePublicPath = "";


        /// <summary>
        /// Сохранить проект в opmx-файл
        /// </summary>
        /// <param name="path"></param>
        /// <param name="flags"></param>
        /// <param name="saveModels"></param>
        /// <param name="reportSaveCallBack"></param>
        /// <returns>Возвращает успешность завершения операции. Отсутствие пути означает, что
        /// действие было отменено пользователем.</returns>

        public string SaveToOpmxFile(
            string path,
            XmlStorageFlags flags, 
            nmModelInfo[] saveModels,
            string[] fileFilters,
            Bitmap projChartImage,
            SaveToOpmxCallback reportSaveCallBack = null)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                if (string.IsNullOrWhiteSpace(this.ProjFilePath))
                {
                    throw new Exception(
                        "Сan't save in xml because the path is not specified in the argument " +
                        "or in the project.");
                }
                else
                {
                    path = Path.Combine(
                        Path.GetDirectoryName(ProjFilePath),
                        Path.GetFileNameWithoutExtension(ProjFilePath) + OpmxFileExtension);
                }
            }

            string pathBackup = null;
            if (File.Exists(path))
            {
                pathBackup = path + ".bak";
                if (File.Exists(pathBackup))
                {
                    File.Delete(pathBackup);
                }

                File.Move(path, pathBackup);
            }

            try
            {
                var doc = new XDocument(this.ToXml(flags, null, DefaultXmlName));
                string opmxTmpDir = iosoPath.GetOpmxTmpDir();
                if (Directory.Exists(opmxTmpDir))
                {
                    nmPath.DirectoryDelete(opmxTmpDir, true);
                }

                try
                {
                    nmPath.DirectoryCreate(opmxTmpDir);
                    // save xml-project
                    string pathPxml = Path.Combine(opmxTmpDir, "project.pxml");
                    doc.Save(pathPxml);

                    // save binary-project
                    string pathOpm = Path.Combine(opmxTmpDir, "project.opm");
                    SaveToBinaryFileNoLockProject(pathOpm, false, null, null);

                    // save models
                    if (saveModels != null)
                    {
                        for (int i = 0; i < saveModels.Length; i++)
                        {
                            nmModelInfo sourceModel = saveModels[i];
                            // заранее не записываем содержимое файлов внутреннх моделей
                            if (sourceModel.isEmbedded)
                            {
                                continue;
                            }

                            AddToLogAssertIf(
                            string.Format(
@"SaveToOpmxFile. Кол-во моделей ({0}) должно совпадать с кол-вом фильтров ({1}) " +
@"или фильтров не должно быть.", 
                                saveModels.Length,
                                fileFilters == null ? "null" : fileFilters.Length.ToString()),
                            fileFilters != null && fileFilters.Length != saveModels.Length);

                            string fileFilter = fileFilters == null 
                                ? null
                                : fileFilters[i];

                            string pathOpmxModel 
                                = sourceModel.GetOpmxContainerModelPath(opmxTmpDir);

                            if (sourceModel.LocalPath != null)
                            {
                                if (!lornetroConnectionInfoHelper.IsLocalConnection(
                                    lornetroConnectionInfoHelper.LoadConnection(
                                        sourceModel.connectionSettingsUID)))
                                {
                                    AddToLogAssertIf(
                                        string.Format(
                                            @"SaveToOpmxFile. " +
                                            @"Каталог модели '{0}' не будет помещен в "+
                                            @"opmx-контейнер, поскольку модель размещена не на "+
                                            @"этом компьютере.",
                                            sourceModel.Name),
                                        true);
                                    continue;
                                }

                                string pathToModelDirectory =
                                    Path.GetDirectoryName(sourceModel.LocalPath);
                                if (!Directory.Exists(pathToModelDirectory))
                                {
                                    if (DialogResult.OK ==
                                        nmMessageBox.ShowQuestionOkCancel(
                                        string.Format(
                                        @"Не найден рабочий каталог ""{0}"" модели ""{1}""" +
                                        "\r\nПродолжить сохранение проекта, пропустив" +
                                        @" этот каталог (OK) или отменить (Cancel)?",
                                        pathToModelDirectory,
                                        sourceModel.Name),
                                    System.Windows.Forms.MessageBoxDefaultButton.Button1))
                                    {
                                        continue;
                                    }
                                    return null;
                                }

                                try
                                {
                                    nmShared.iosoExternalManagement.CopyDirectoryRecursively(
                                        pathToModelDirectory,
                                        pathOpmxModel,
                                        overwriteFiles: true,
                                        isNeedCopyRoot: false,
                                        fileFilter: fileFilter);
                                }
                                catch (Exception ex)
                                {
                                    AddToLog(
                                        "SaveToOpmxFile. CopyMainFiles.",
                                        ex,
                                        true);
                                    nmMessageBox.ShowError(
                                        string.Format(
                                            "Ошибка при копировании файлов модели" +
                                            @" ""{0}"" из каталога:" +
                                            "\r\n{1}" +
                                            "\r\nв каталог:" +
                                            "\r\n{2}\".\r\n\r\n{3}",
                                            sourceModel.Name,
                                            pathToModelDirectory,
                                            pathOpmxModel,
                                            ex.Message));
                                    return null;
                                }
                            }
                        }
                    }

                    // save safe files
                    if ((flags & XmlStorageFlags.SafeFiles) != 0)
                    {
                        string pathFromSafeFilesStorage =
                            nmModelSafeFileInfo.GetRootDirectoryStoredPath(this);
                        if (Directory.Exists(pathFromSafeFilesStorage))
                        {
                            string pathOpmxSafeFilesStorage =
                                iosoPath.GetOpmxSafeFilesRootDir(opmxTmpDir);
                            try
                            {
                                nmShared.iosoExternalManagement.CopyDirectoryRecursively(
                                    pathFromSafeFilesStorage,
                                    pathOpmxSafeFilesStorage,
                                    overwriteFiles: true,
                                    isNeedCopyRoot: false);
                            }
                            catch (Exception ex)
                            {
                                AddToLog(
                                    "SaveToOpmxFile. CopySafeFiles.",
                                    ex,
                                    true);
                                nmMessageBox.ShowError(
                                    string.Format(
                                    "Ошибка при копировании сохраняемых файлов" +
                                    @" из каталога:" +
                                    "\r\n{0}" +
                                    "\r\nв каталог:" +
                                    "\r\n{1}\".",
                                    pathFromSafeFilesStorage,
                                    pathOpmxSafeFilesStorage));
                            }
                        }
                    }

                    // сохраняем отчет
                    if (reportSaveCallBack != null)
                    {
                        string pathOpmxReports =
                           iosoPath.GetOpmxReportsRootDir(opmxTmpDir);
                        if (!Directory.Exists(pathOpmxReports))
                        {
                            nmPath.DirectoryCreate(pathOpmxReports);
                        }

                        string fullPathOpmxReportFile = Path.Combine(pathOpmxReports, "report.pdf");

                        // передача реализации сохранения в отчет, тут мы не сможем сделать этос
                        reportSaveCallBack(fullPathOpmxReportFile);
                    }

                    // сохраняем изображение диаграммы
                    if (projChartImage != null)
                    {
                        string pathOpmxReports =
                           iosoPath.GetOpmxReportsRootDir(opmxTmpDir);
                        if (!Directory.Exists(pathOpmxReports))
                        {
                            nmPath.DirectoryCreate(pathOpmxReports);
                        }

                        string fullPathOpmxDiagramImg =
                            Path.Combine(pathOpmxReports, "diagram.png");

                        projChartImage.Save(fullPathOpmxDiagramImg, ImageFormat.Png);
                    }

                    nmPath.ZipFileCreateFromDirectory(
                        opmxTmpDir,
                        path,
                        System.IO.Compression.CompressionLevel.Optimal,
                        false);
                    nmPath.DirectoryDelete(opmxTmpDir, true);
                    

                    if (!string.IsNullOrEmpty(pathBackup) && File.Exists(pathBackup))
                    {
                        File.Delete(pathBackup);
                    }

                    pathBackup = null;
                    return path;
                }
                finally
                {
                    if (Directory.Exists(opmxTmpDir))
                    {
                        nmPath.DirectoryDelete(opmxTmpDir, true);
                    }
                }
            }
            finally
            {
                if (!string.IsNullOrEmpty(pathBackup) && File.Exists(pathBackup))
                {
                    if (File.Exists(path))
                    {
                        AddToLogAssert(
                            @"$SaveToOpmxFile. " +
                            @"Если был сбой, во время попытки восстановления из резервной " +
                            @"копии тут не должно тут быть файла: {path}.");
                        File.Delete(path);
                    }

                    nmPath.FileMove(pathBackup, path);
                }
            }
        }


        /// <summary>
        /// Загрузить проект из opmx-файла
        /// </summary>
        /// <param name="path"></param>
        /// <param name="extractModels">Извлечь и развернуть модели в рабочем каталоге</param>
        /// <returns></returns>
        public static nmProjInfoCls LoadFromOpmxFile(
            string path,
            XmlStorageFlags flags = XmlStorageFlags.All,
            bool extractModels = false,
            bool assertOnFileFormatError = true)
        {
            

            string opmxTmpDir = iosoPath.GetOpmxTmpDir();
            if (Directory.Exists(opmxTmpDir))
            {
                nmPath.DirectoryDelete(opmxTmpDir, true);
            }

            try
            {
                nmPath.DirectoryCreate(opmxTmpDir);
                try
                {
                    nmPath.ZipFileExtractToDirectory(path, opmxTmpDir);
                }
                catch (Exception ex)
                {
                    string msgErr = @"Ошибка при попытке извлечь содержимое из контейнера:" + "\r\n"
                        + path;
                    AddToLog("LoadFromOpmxFile. ZipFile.ExtractToDirectory. " + msgErr,
                              ex, assertOnFileFormatError);
                    return null;
                }

                // load xml-project
                string pathPxml = Path.Combine(opmxTmpDir, "project.pxml");
                if (!File.Exists(pathPxml))
                {
                    pathPxml = Path.Combine(opmxTmpDir, "project.xml");
                }

                XDocument doc = XDocument.Load(pathPxml);
                var projXml = 
                    new nmProjInfoCls().FromXml(doc.Element(DefaultXmlName), flags);

                // load binary-project
                string pathOpm = Path.Combine(opmxTmpDir, "project.opm");
                if (!File.Exists(pathOpm))
                {
                    AddToLogAssertIf(
                        "LoadFromOpmxFile. Не найден opm-файл внутри архива opmx. Он намеренно"+
                        " не добавлен?", 
                        true);
                    return projXml;
                }
                var proj = LoadFromBinaryFile(pathOpm);
                proj.Name = projXml.Name;
                proj.Description = projXml.Description;

                // Перемещение файла с индексами точек Парето
                string pathOpmIndPareto = GetParetoFilePath(pathOpm);
                string pathProject = Path.Combine(Path.GetDirectoryName(path), 
                    Path.GetFileNameWithoutExtension(path)) + nmMUI.nmMUISupport.nmMainCtlExtens;
                string pathPrjIndPareto = GetParetoFilePath(pathProject);

                if (File.Exists(pathOpmIndPareto))
                {
                    try
                    {
                        if (File.Exists(pathPrjIndPareto))
                        {
                            File.Delete(pathPrjIndPareto);
                        }
                        string pathPrj = Path.GetDirectoryName(pathPrjIndPareto);
                        if (!Directory.Exists(pathPrj))
                        {
                            nmPath.DirectoryCreate(pathPrj);
                        }
                        nmPath.FileMove(pathOpmIndPareto, pathPrjIndPareto);
                    }
                    catch (Exception ex)
                    {
                        string msg = 
                            @"Не удалось переместить файл с индексами точек Парето" +
                            @" из opmx-контейнера в каталог размещения.";
                        AddToLog("LoadFromOpmxFile. " + msg, ex, true);
                        nmMessageBox.ShowError(msg);
                    }
                }

                if (extractModels)
                {
                    AddToLog("##################################################################");

                    AddToLog("Восстановить модели из opmx-контейнера и перенастроиться на них.");

                    string pathModelsContainer = Path.Combine(opmxTmpDir, "Models");
                    if (Directory.Exists(pathModelsContainer))
                    {
                        AddToLog("Каталог существует: " + pathModelsContainer);
                        try
                        {
                            string pathOpmxModels =
                                nmModelInfo.GetOpmxDestinationDeploymentBasePath(path);

                            string pathOpmxContainerModels =
                                nmModelInfo.GetOpmxContainerModelsPath(pathOpmxModels);
                            
                            nmPath.DirectoryCreate(pathOpmxContainerModels);
                            AddToLog("Переместить каталог по пути: " + pathOpmxContainerModels);
                            nmShared.iosoExternalManagement.MoveDirectory(pathModelsContainer,
                              pathOpmxContainerModels, true);

                            AddToLog("Реинициализировать пути для моделей.");
                            // make model path rebinding
                            foreach (nmModelInfo model in proj.Models)
                            {
                                AddToLog("======== Модель: " + model.Name +
                                    "========\r\nПуть: " + model.LocalPath);
                                if (model.isEmbedded)
                                {
                                    AddToLog("Пропуск. Встроенная модель не может иметь файлы.");
                                    continue;
                                }
                                if (!lornetroConnectionInfoHelper.IsLocalConnection(
                                    lornetroConnectionInfoHelper.LoadConnection(model.connectionSettingsUID)))
                                    {
                                    AddToLog("Пропуск. Модель не локальная, connection: " + model.connectionSettingsUID);
                                    continue;
                                }

                                string pathOpmxContainerModel =
                                    model.GetOpmxContainerModelPath(pathOpmxModels);
                                if (!Directory.Exists(pathOpmxContainerModel))
                                    {
                                    AddToLog("Пропуск. Каталог модели не включен в контейнер, ожидался здесь: " + pathOpmxContainerModel);
                                    continue;
                                }

                                AddToLog("Базовый путь подменяется на: " + pathOpmxContainerModel);
                                model.ReplacePaths(pathOpmxContainerModel, true, StringComparison.InvariantCultureIgnoreCase);
                            }
                        }
                        catch (Exception ex)
                        {
                            AddToLog("Ошибка при попытке развернуть хранилище моделей.", ex, true);
                            nmMessageBox.ShowError("Ошибка при попытке развернуть хранилище моделей." +
                                "\r\nСообщение: " + ex.Message);
                        }
                        AddToLog("##################################################################");
                    }
                }

                string pathFromOpmxSafeFilesStorage = iosoPath.GetOpmxSafeFilesRootDir(opmxTmpDir);
                string pathSafeFilesStorage =
                    iosoPath.GetSafeFilesRootDirectoryStoredPath(pathProject);

                if (Directory.Exists(pathFromOpmxSafeFilesStorage))
                {
                    try
                    {
                        nmShared.iosoExternalManagement.MoveDirectory(
                            pathFromOpmxSafeFilesStorage,
                            pathSafeFilesStorage,
                            true);
                    }
                    catch (Exception ex)
                    {
                        AddToLog("Ошибка при попытке развернуть cохраняемые файлы.", ex, true);
                        nmMessageBox.ShowError("Ошибка при попытке развернуть cохраняемые файлы.");
                    }
                }

                return proj;
            }
            catch (Exception ex)
            {
                string msgErr = @"Ошибка при попытке раскрыть контейнер:" + "\r\n" + path;
                AddToLog(msgErr, ex, true);
                nmMessageBox.ShowError(msgErr + "\r\nСообщение: " + ex.Message, "Загрузка прервана");
                return null;
            }
            finally
            {
                if (Directory.Exists(opmxTmpDir))
                {
                    nmPath.DirectoryDelete(opmxTmpDir, true);
                }
            }
        }

        public static nmProjInfoCls LoadFromBinaryFile(string sFileName)
        {
            var fs = File.Open(sFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            try
            {
                fs.Position = 0;
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Binder = new ProjFileBinder();
                return (nmProjInfoCls)formatter.Deserialize(fs);
            }
            catch (Exception ex)
            {
                AddToLog("LoadFromBinaryFile", ex, true);
                string errorStr;
                if (ex.InnerException is nmShared.nmException)
                {
                    errorStr = ex.InnerException.Message;
                }
                else
                { errorStr = ex.Message; }

                errorStr = string.Format(nmMUI.nmMUISupport.nmMainCtlReadPrjText, errorStr);

                throw new Exception(errorStr);
            }
            finally
            {
                fs.Close();
            }
        }            

        /// <summary>
        /// Сохранить PDF-отчет со всем содержимым
        /// </summary>
        /// <param name="ctlParent">окно для вывода сообщения об ошибке, если таковое возникнет</param>
        /// <param name="path">путь для сохранения результата</param>
        /// <returns>Возвращает успешность завершения операции.</returns>
        public bool SaveReport(
            Control ctlParent, 
            string path,
            Bitmap projChartImage, 
            System.Windows.Documents.FlowDocument reportUserDescription,
            iosoProjectDataPoint currentPoint = null,
            PlmParamLinkList plmParamLinks = null)
        {
            var reporter = new PdfReporter(Log);
            bool success = reporter.SavePdfFromFlowDocument(
                ctlParent,
                reporter.CreateReportDocument(
                    this, projChartImage, reportUserDescription, currentPoint, plmParamLinks),
                path);

            if (!success)
            {
                nmMessageBox.ShowError(
                    ctlParent, 
                    "Не удалось сохранить файл с отчетом по пути:\r\n" + path,
                    "Выгрузка файла отчета");
            }
            return success;
        }

        public void SaveReport(
            Control ctlParent,
            string path,
            Bitmap projChartImage = null)
        {
            SaveReport(ctlParent, path, projChartImage, null, null, null);
        }
#endif


        #region string identifier functions
        /// <summary>
        /// возвращает строковый id для объекта данного проекта
        /// необходимо дополнять по мере добавления переменных в объекты!!!
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public string GetStringID(object obj)
        {
            uint uiRefID = (uint)(obj == null
                ? 0
                : obj is nmFileParamInfo
                    ? ((nmFileParamInfo)obj).ID
                    : obj is nmArrayInfo
                        ? ((nmArrayInfo)obj).ID
                        : 0);
            if (uiRefID == 0)
            {
                AddToLogAssert(
                    string.Format("GetStringID: '{0}' - неизвестный объект.", obj));
                return "ERROR!";
            }
            string sRetVal;
            if (TryGetStringID(uiRefID, out sRetVal))
            {
                return sRetVal;
            }
            else
            {   // этот код не должен выполняться.
                AddToLogAssert(
                    string.Format(
                        "GetStringID: id = {0} для объекта '{1}' не удалось найти в списке.",
                        uiRefID, obj));
                return "NOTFOUND!";
            }
        }

#if false // repeat of nmProjInfoCls.Serialization.cs
        public string GetStringID(uint id)
        {
            if (!IsPresentStringID(id))
            {
                var elem = ElemFromID(id);
                if (elem == null)
                {
                    AddToLogAssert("GetStringID. Id параметра не найден в хранилище строковых ID и отсутствует в проекте: " + id.ToString());
                }
                else
                {
                    AddToLogAssert(
                        "etStringID. Id параметра не найден в хранилище строковых ID: " + id.ToString() 
                        + ". В проекте этот элемент есть, его тип: " + elem.GetType().ToString());
                }
                return "NOTFOUND!";
            }
            return _stringIDStorage[id].ToString();
        }
        public bool IsInitedStringIDStorage()
        {
            return _stringIDStorage.Count > 0;
        }

        public string GetModelNameByID(uint id)
        {
            nmModelInfo mi = this.IdToModel(id);
            if (mi != null)
            {
                return mi.Name;
            }
            else
            {
                return "";
            }
        }

        public uint? GetIDByStringID(string strID)
        {
            foreach (var item in _stringIDStorage)
            {
                if (item.Value == strID)
                {
                    return item.Key;
                }
            }
            return null;
        }

        public string GetStringID(nmInTaskParamInfo itpi)
        {
            return GetStringID(itpi.RefID);
        }

        public string GetStringID(nmOutTaskParamInfo otpi)
        {
            return GetStringID(otpi.RefID);
        }

        public bool TryGetStringID(uint uiRefID, out string stringID)
        {
            return _stringIDStorage.TryGetValue(uiRefID, out stringID);
        }

        public bool IsPresentStringID(uint uiRefID)
        {
            return _stringIDStorage.ContainsKey(uiRefID);
        }

        private string AddNewInputStringID(uint uiID)
        {
            this._inputStringIdCurMaxValue++;
            string sNewID = nmSharedConst.nmParamIdPrefix.In + this._inputStringIdCurMaxValue.ToString();
            this._stringIDStorage.Add(uiID, sNewID);
            return sNewID;
        }

        public string AddNewSharedStringID(uint uiID)
        {
            this._sharedStringIdCurMaxValue++;
            string sNewID = nmSharedConst.nmParamIdPrefix.Shared + this._sharedStringIdCurMaxValue.ToString();
            this._stringIDStorage.Add(uiID, sNewID);
            return sNewID;
        }
        
        private string AddNewOutputStringID(uint uiID)
        {
            this._outputStringIdCurMaxValue++;
            string sNewID = nmSharedConst.nmParamIdPrefix.Out + this._outputStringIdCurMaxValue.ToString();
            this._stringIDStorage.Add(uiID, sNewID);
            return sNewID;
        }
#endif

        private string AddNewOutputArrayStringID(uint uiID)
        {
            this._outarrStringIdCurMaxValue++;
            string sNewID = nmSharedConst.nmParamIdPrefix.OutArr + this._outarrStringIdCurMaxValue.ToString();
            this._stringIDStorage.Add(uiID, sNewID);
            return sNewID;
        }


#if false // repeat of nmProjInfoCls.Serialization.cs
        private string ReplaceIDInFormula(string sFormula, System.Collections.Generic.Dictionary<string, string> old2NewID)
        {
            const string delimiters = "^=+-*/ ().,;";
            StringBuilder sbNewFormula = new StringBuilder();
            int identLen = 0;
            int srcLastPos = 0;

            for (int i = 0; i <= sFormula.Length; i++)
            {
                if ((i == sFormula.Length || delimiters.IndexOf(sFormula[i]) >= 0))
                {
                    string sNewID;
                    if (identLen > 0)
                    {
                        string ident = sFormula.Substring(i - identLen, identLen).ToUpper();
                        if (old2NewID.TryGetValue(ident, out sNewID))
                        {
                            sbNewFormula.Append(sFormula.Substring(srcLastPos, i - identLen - srcLastPos));
                            sbNewFormula.Append(sNewID);
                            srcLastPos = i;
                        }
                        identLen = 0;
                    }
                }
                else
                {
                    identLen++;
                }
            }
            if (srcLastPos < sFormula.Length)
            {
                sbNewFormula.Append(sFormula.Substring(srcLastPos, sFormula.Length - srcLastPos));
            }
            return sbNewFormula.ToString();
        }

        /// <summary>
        /// Заменяет идентификаторы переменных в Python-коде. 
        /// Для синтаксиса скриптового языка. Предыдущий вариант функции предназначался 
        /// для формул, что уже не соответствует действительности в связи с переходм на 
        /// Python для расчета синтетических данных.
        /// </summary>
        /// <param name="sFormula"></param>
        /// <param name="old2NewID"></param>
        /// <returns></returns>
        public string ReplaceIDInPythonSRC(string sFormula, System.Collections.Generic.Dictionary<string, string> old2NewID)
        {
            StringBuilder sbNewFormula = new StringBuilder();
            int identLen = 0;
            int srcLastPos = 0;
            const string delimiters = "^=+-*/ ().,;\n\r\t";

            for (int i = 0; i <= sFormula.Length; i++)
            {
                if ((i == sFormula.Length || delimiters.IndexOf(sFormula[i]) >= 0))
                {
                    string sNewID;
                    if (identLen > 0)
                    {
                        string ident = sFormula.Substring(i - identLen, identLen).ToUpper();
                        if (old2NewID.TryGetValue(ident, out sNewID))
                        {
                            sbNewFormula.Append(sFormula.Substring(srcLastPos, i - identLen - srcLastPos));
                            sbNewFormula.Append(sNewID);
                            srcLastPos = i;
                        }
                        identLen = 0;
                    }
                }
                else
                {
                    identLen++;
                }
            }
            if (srcLastPos < sFormula.Length)
            {
                sbNewFormula.Append(sFormula.Substring(srcLastPos, sFormula.Length - srcLastPos));
            }
            return sbNewFormula.ToString();
        }

        public void CorrectFormulaForNewSringID()
        {
            SynchronizeModels();

            // пробегаемся по всем задачам всех файлов
            foreach (nmTaskInfo task in Tasks)
            {
                Dictionary<string, string> old2NewID = new Dictionary<string, string>();
                // строим регистр ключей замены
                foreach (nmInTaskParamInfo itpi in task.InParams)
                {
                    old2NewID.Add(itpi.StringID, GetStringID(itpi));
                }
                foreach (nmOutTaskParamInfo otpi in task.OutParams)
                {
                    old2NewID.Add(otpi.StringID, GetStringID(otpi));
                }
                // производим замену в формулах
                foreach (nmInTaskParamInfo itpi in task.InParams)
                {
                    if (itpi.Type == nmInTaskParamType.Dependent)
                    {
                        itpi.Formula = ReplaceIDInFormula(itpi.Formula, old2NewID);
                    }
                }
                foreach (nmSyntheticTaskParamInfo stpi in task.SyntheticParams)
                {
                    stpi.Formula = ReplaceIDInFormula(stpi.Formula, old2NewID);
                }
            }
        }
#endif

        public void AddFileParam(nmDataFileInfo f, nmFileParamInfo p, int pos = -1)
        {
    /* В данном методе изменен тип параметра f с nmFileInfo на nmDataFileInfo.
    * Ключевая цель - компиляция проекта модулем радара. Метод не подвергался рефакторингу. 
    * Логика осталась прежней (на момент внесения правок). 
    */
            if (f.Params == null)
                f.Params = new nmFileParamInfoCln();
            f.Params.Insert(pos, p);
            AddNewStringID(p);
        }

        public void AddFileArray(nmDataFileInfo f, nmArrayInfo ai)
        {
    /* Метод адаптирован. В случае с добавлением массива - это не настолько 
     * тривиальная процедура, что в данном методе только бы добавление. В случае таких манипуляций, 
     * следует пользоваться методом f.AddArray(). Метод был адаптирован для компиляции проекта 
     * модулем радара. Логика как была раньше сохранена (на момент внесения правок коментария). */
            f.Arrays.Add(ai.ID, ai);
            AddNewStringID(ai);
        }

        public void AddNewStringID(object obj)
        {
            if (obj == null)
            {
                AddToLogAssert("AddNewStringID. Передан null вместо аргумента.");
                return;
            }

            if (obj is nmFileParamInfo)
            {
                uint id = ((nmFileParamInfo)obj).ID;
                if (nmFileParamType.Out == ((nmFileParamInfo)obj).Type)
                {
                    this.AddNewOutputStringID(id);
                }
                else
                {
                    this.AddNewInputStringID(id);
                }
                return;
            }
            if (obj is nmArrayInfo)
            {
                this.AddNewOutputArrayStringID(((nmArrayInfo)obj).ID);
                return;
            }

            AddToLogAssert(string.Format("AddNewStringID. Неожиданный объект: {0}", obj));
        }
        #endregion

        #region calc statistics functions
#if false // repeat of nmProjInfoCls.Serialization.cs
        private void ClearStatusStat(uint task_or_study_id)
        {
            if (this.CalcStatistics.ContainsKey(task_or_study_id))
            {
                this.CalcStatistics.Remove(task_or_study_id);
            }
        }
        public void SetStatusStat(uint task_or_study_id, Dictionary<uint, ModelStatus> value)
        {
            if (this.CalcStatistics.ContainsKey(task_or_study_id))
            {
                this.CalcStatistics[task_or_study_id] = value;
            }
            else
            {
                this.CalcStatistics.Add(task_or_study_id, value);
            }
        }
        public Dictionary<uint, ModelStatus> GetStatusStat(uint task_or_study_id)
        {
            Dictionary<uint, ModelStatus> value;
            if (this.CalcStatistics.TryGetValue(task_or_study_id, out value))
            {
                return value;
            }
            return null;
        }
#endif
        #endregion

#if false // repeat of nmProjInfoCls.Serialization.cs
        public uint idCurrentParamTask
        {
            get
            {
                return _idCurrentParamTask;
            }
            set
            {
                _idCurrentParamTask = value;
            }
        }
#endif


        #region ParamStudio

#if false // repeat of nmProjInfoCls.Serialization.cs
        private object lockObject_CollectLoopModels = new object();
#endif


        #endregion
    }
}
