using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Xml.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Drawing;
using nmShared;
using nmSharedConst;
using System.Text;
using nmWinControls;
using nmMUI;
using System.Drawing.Imaging;
using iosoLog;
using norteNo;

namespace nmProjInfo
{
    public partial class nmProjInfoCls : InmSerializeHelperSite, System.Runtime.Serialization.ISerializable
    {

        #region ######################################################################## Конструкторы, деструкторы
        #region -------------------------------------------------------- Конструкторы - деструкторы

        /// <summary>
        /// Конструктор
        /// </summary>
        public nmProjInfoCls()
        {
        }
        /// <summary>
        /// установка свойств из десериализованной информации
        /// </summary>
        protected nmProjInfoCls(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context): this()
        {
            nmSerializeHelper.Deserialize(this, info, context, this);

            if (ResultViewers == null)
                ResultViewers = new List<iosoResultViewerInfo>();

            ResultViewerAdd(_bUseResultViewer, _sResultViewerExeName, _sResultViewerExtName, _sResultViewerParamString, null);

            //Очищаем старые данные настроек программы просмотра результатов
            _bUseResultViewer = false;
            _sResultViewerExeName = _sResultViewerExtName = _sResultViewerParamString = null;
        }

        ~nmProjInfoCls()
        {
        }

        /// <summary>
        /// Переопределяем метод сериализации
        /// </summary>
        /// <param name="info">Данные сериализации</param>
        /// <param name="context">Контекст сериализации</param>
        void System.Runtime.Serialization.ISerializable.GetObjectData(System.Runtime.Serialization.SerializationInfo info,
                                    System.Runtime.Serialization.StreamingContext context)
        {
            nmSerializeHelper.Serialize(this, info, context, null);
        }

        /// <summary>
        /// Определяем метод, вызываемый перед операцией сериализации или десериализации
        /// </summary>
        /// <param name="objInfo">Данные об объекте</param>
        /// <param name="enuDirection">Тип операции</param>
        /// <param name="info">Данные сериализации</param>
        /// <param name="context">Контекст сериализации</param>
        /// <returns>Признак отмены выполнения операции</returns>
        bool InmSerializeHelperSite.BeforeOperation(nmSerializeDirection enuDirection, object obj,
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context,
            System.Reflection.FieldInfo fi)
        {
            //Если это демо-версия - выбрасываем исключение
            if (fi.Name == "IsDemoVersion")
            {
                try
                {
                    IsDemoVersion = (bool)info.GetValue(fi.Name, fi.FieldType);
                }
                catch
                {
                    IsDemoVersion = false;
                }
                
                if (IsDemoVersion)
                    throw new nmException(-1, nmMUISupport.csErrMsg_DemoVersionProjectLoad);
            }
            //Если это запись - передаем управление дальше
            if (nmSerializeDirection.Serialize == enuDirection) return false;
            //Если поле public - передаем управление дальше
            if (fi.IsPublic) return false;

            //Если это чтение, производим требуемую работу, отменяем дальнейшие операции
            try
            {
                switch (fi.Name)
                {
                    case "m_uiIdCurMaxValue":
                        m_uiIdCurMaxValue = (uint)info.GetValue(fi.Name, fi.FieldType);
                        break;
                    case "ModelsProcesses":
                        ModelsProcesses = (lornetroModelProcessesList)info.GetValue(fi.Name, fi.FieldType);
                        break;
                }
            }
            catch (Exception e)
            {
                //перебрасываем исключение дальше
                ((InmSerializeHelperSite)this).AfterOperation(enuDirection, obj, info, context, fi, e);
            }
            
            return true;
        }


        #endregion -------------------------------------------------------- Конструкторы - деструкторы
        #endregion ######################################################################## Конструкторы, деструкторы

        #region Fields
        #region UILayout
        public UILayout Layout = new UILayout();
        [NonSerialized]
        public int spl1Pos = -1;
        [NonSerialized]
        public int spl2Pos = -1;
        #endregion

        /// <summary>
        /// this dictionary stores id -> stringIDs = allparameters storage
        /// </summary> 
        public Dictionary<uint, string> _stringIDStorage = new Dictionary<uint, string>();

        // get params from ps calc
        [NonSerialized]
        private Dictionary<uint, Dictionary<uint, string>> _transfer_target_model_cache = new Dictionary<uint, Dictionary<uint, string>>();
        public ThreadSafeSharedValueManager _ps_shared_values = new ThreadSafeSharedValueManager();
        //архив процессов, запущенных для моделей, данные сохраняются в проект (чтобы данные можно было получить в разных окнах)
        public lornetroModelProcessesList ModelsProcesses = new lornetroModelProcessesList();
        //дата создания проекта
        public DateTime Date = new DateTime(0);
        public Dictionary<string, string> ExProperties = new Dictionary<string, string>();
        //версия, согласно которой сформирован проект
        public int InternalVersion = (int)nmVersionConst.IosoProjInternalVersion;
        //минимальная версия, при которой данных проект можно применять
        public int CompatiblePreviousVersion = (int)nmVersionConst.IosoCompatiblePreviousVersion;
        //Локер, не менявшийся при десериализации 
        [NonSerialized]
        public nmProjInfoLocker LockObject = new nmProjInfoLocker();

        //Индекс проекта в наборе
        public string CurrentStorageID = "";

        //Автосохранение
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

        public string _sProjStngsTreeViewExpStatus = "";

        //Информация о размещении
        public List<iosoResultViewerInfo> ResultViewers = new List<iosoResultViewerInfo>();
        public string _sCalcPostProcessingExeName = "";
        public string _sCalcPostProcessingParamString = "{0}";

        public List<nmDeploymentDestinationInfo> _DeploymentDestinations = new List<nmDeploymentDestinationInfo>();

        //Статистика
        public Dictionary<uint, Dictionary<uint, ModelStatus>> CalcStatistics = new Dictionary<uint, Dictionary<uint, ModelStatus>>(); //первый ид - задачи, второй - модели

        #region  modified data
        /// <summary>
        ///  Список моделей
        /// </summary>
        public nmModelInfoCln Models = new nmModelInfoCln();
        /// <summary>
        /// Список задач
        /// </summary>
        public nmTaskInfoCln Tasks = new nmTaskInfoCln();

        // тут указываем сами протоколы, сформированные в режиме ParamStudy

        public nmProtocolPointCln ParamStudioProtocol = new nmProtocolPointCln();
        public List<nmParametricTask> ParamStudioTasks = new List<nmParametricTask>();
        public uint idCurrentParamTask = uint.MaxValue;
        /// <summary>
        /// Протокол расчетов
        /// </summary>
        public nmCalcProtocolPointCln CalcProtocol = new nmCalcProtocolPointCln();
        public RestCurVisPresentation ParamStudioCurrentPresentation = RestCurVisPresentation.rcvpTableGraph;
        public iosoGraphUnionStoredSettings ParamStudioGraphSettings = new iosoGraphUnionStoredSettings(false);
        public nmFilter CalcProtocolFilter = new nmFilter();
        public nmFilter ParamStudioProtocolFilter = new nmFilter();

        #endregion modified data

        public Dictionary<uint, Object> StatusSelectiveValues = new Dictionary<uint, Object>();

        /// <summary>
        /// Временные данные для проекта, который создается только для продолжения расчетов (режим ParamStudyContinue)
        /// </summary>
        [NonSerialized]
        public nmTmpProjInfo TmpProjInfo = new nmTmpProjInfo();

        #region Dynamic Properties
        public nmSharedConst.nmProjectMode _mode = nmSharedConst.nmProjectMode.Default;
        #endregion

        public nmCrashInfoSettings CrashInfoSettings = new nmCrashInfoSettings();

        public int iGUIRecivePort = nmLocalClientNetMachineInfo.ciLocalMachinePort;
        public nmProjInfoGridStoredSettings GridSettings = new nmProjInfoGridStoredSettings();

        #region временно нужное 
        public int CPUMasterNodeDefPortVal = nmLocalServerNetMachineInfo.ciLocalMachinePort;
        public int CPUSlaveNodeDefPortVal = nmLocalServerNetMachineInfo.ciLocalMachinePort+100;
        public ArrayList _alCPUArr = new ArrayList();
        /// <summary>
        /// полный, запрошенный у сервера список процессоров. Он не существует постоянно, а возникает из порта/IP и списка.
        /// </summary>
        [NonSerialized]
        public SortedList UnmovableModelCpuList = new SortedList();
        #endregion
        public iosoAgentInfoManager AgentInfoManager = new iosoAgentInfoManager();
        public CoresLoadModes CoresLoadMode = CoresLoadModes.Adaptive;
        //Новый список соединений
        public Dictionary<string, IConnectionInfo> Connections = new Dictionary<string, IConnectionInfo>();
        public string StoragePrivatePath = "";//корень частного хранилища файлов для конкретного проекта
        public string StoragePublicPath = "";//корень общего хранилища файлов, которое будет доступно всем проектам

        /// <summary>
        /// Яркость (цветовая)
        /// </summary>
        [NonSerialized]
        public double GradientBrightness = 128;
        /// <summary>
        /// Размывать карту или нет
        /// </summary>
        [NonSerialized]
        public bool GradientBlur = true;
        /// <summary>
        /// Используемые цвета карты
        /// </summary>
        [NonSerialized]
        public List<Color> GradientColors = GradientColorsDefault;
        /// <summary>
        /// Работать с файлами в изолированном режиме using nmSafeFileHelpersFileHelpers
        /// </summary>
        [NonSerialized]
        public bool SafeFileModeIsActive = true;
        /// <summary>
        /// Настройки графиков в режиме расчета (режим выбора)
        /// </summary>
        public nmGraphSettings GraphSettingsSelectiveMode = new nmGraphSettings();

        #endregion Fields

        #region Object operations

        /// <summary>
        /// Сохранить структуру в opmx-контейнер (zip с проектом и моделями)
        /// </summary>
        /// <param name="path">путь сохранения</param>
        /// <param name="flags">состав сохраняемых данных</param>
        /// <param name="saveModels">список моделей, которые включаются в контейнер</param>
        /// <param name="fileFilters">фильтры копируемых при помещении в контейнера файлов (нулевой массив равносилен вставке всех файлов)</param>
        /// <returns>путь, в который были сохранены данные, после диалога выбора файла. Если path был пущтым - то так же и возвращается.</returns>
        public string SaveToOpmxFile(string path, XmlStorageFlags flags, nmModelInfo[] saveModels, string[] fileFilters, Bitmap projChartImage, SaveToOpmxCallback reportSaveCallBack = null)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                if (string.IsNullOrWhiteSpace(ProjFilePath))
                {
                    throw new Exception("Сan't save in xml because the path is not specified in the argument or in the project.");
                }
                else
                {
                    path = Path.Combine(Path.GetDirectoryName(ProjFilePath), Path.GetFileNameWithoutExtension(ProjFilePath) + OpmxFileExtension);
                }
            }

            string backupFile = null;
            if (File.Exists(path))
            {
                backupFile = path + ".bak";
                if (File.Exists(backupFile))
                    File.Delete(backupFile);
                File.Move(path, backupFile);
            }

            try
            {
                //--> надо собрать все в некий временный каталог и туда сложить.
                var xml = ToXml(flags, null, DefaultXmlName);
                var xdoc = new XDocument(xml);
                var tmpDir = iosoPath.GetOpmxTmpDir();
                if (Directory.Exists(tmpDir))
                {
                    nmPath.DirectoryDelete(tmpDir, true);
                }
                try
                {
                    nmPath.DirectoryCreate(tmpDir);

                    //1. xml
                    var pprojFilePath = Path.Combine(tmpDir, "project.pxml");
                    xdoc.Save(pprojFilePath);

                    //2. opm
                    var bprojFilePath = Path.Combine(tmpDir, "project.opm");
                    SaveToBinaryFileNoLockProject(bprojFilePath, false, null, null);

                    //3. модели
                    {
                        if (saveModels != null)
                            for (int i = 0; i < saveModels.Length; ++i)
                            {
                                var m = saveModels[i];
                                if (m.isEmbedded)
                                    //пропускаем
                                    continue;

                                AddToLogAssertIf($"SaveToOpmxFile. Кол-во моделей ({saveModels.Length}) должно совпадать с кол-вом фильтров ({(fileFilters != null ? fileFilters.Length.ToString() : "null")}) или фильтров не должно быть.", fileFilters != null && fileFilters.Length != saveModels.Length);
                                var fileFilter = (fileFilters?[i]);

                                var destinationPath = m.GetOpmxContainerModelPath(tmpDir);
                                if (m.LocalPath != null)
                                {
                                    var connection = lornetroConnectionInfoHelper.LoadConnection(m.connectionSettingsUID);
                                    if (!lornetroConnectionInfoHelper.IsLocalConnection(connection))
                                    {
                                        AddToLogAssertIf($"SaveToOpmxFile. Каталог модели '{m.Name}' не будет помещен в opmx-контейнер, поскольку модель размещена не на этом компьютере.", true);
                                        continue;
                                    }

                                    var srcPath = Path.GetDirectoryName(m.LocalPath);
                                    if (!Directory.Exists(srcPath))
                                    {
                                        //такого каталога нету - позволяем пользователю выбрать вариант - прервать или пропустить каталог
                                        if (DialogResult.OK == nmMessageBox.ShowQuestionOkCancel(
                                            $"Не найден рабочий каталог \"{srcPath}\" модели \"{m.Name}\"\r\n" +
                                            $"Продолжить сохранение проекта, пропустив этот каталог (OK) или отменить (Cancel)?"
                                            , MessageBoxDefaultButton.Button1))
                                        {
                                            continue;
                                        }

                                        //"отменить (Cancel)"
                                        return null;
                                    }

                                    try
                                    {
                                        iosoExternalManagement.CopyDirectoryRecursively(srcPath, destinationPath, true, false, fileFilter);
                                    }
                                    catch (Exception copyError)
                                    {
                                        //Отчет
                                        AddToLog($"SaveToOpmxFile. CopyMainFiles.", copyError, true); //чтобы не ругалось на то, что не удалось скопировать
                                        nmMessageBox.ShowError($"Ошибка при копировании файлов модели \"{m.Name}\" из каталога:\r\n{srcPath}\r\nв каталог:\r\n{destinationPath}\".\r\n\r\n{copyError.Message}");
                                        return null;
                                    }
                                }
                            } // Copy models
                    }

                    //4. Копируем файлы общего хранилища (если оно было выбрано пользователем)
                    if ((flags & XmlStorageFlags.SafeFiles) != 0) //Если хотим сохранить изолированные файлы, тогда:
                    {
                        var srcPath = nmModelSafeFileInfo.GetRootDirectoryStoredPath(this);
                        if (Directory.Exists(srcPath))
                        {
                            var destinationPath = iosoPath.GetOpmxSafeFilesRootDir(tmpDir);

                            try
                            {
                                iosoExternalManagement.CopyDirectoryRecursively(srcPath, destinationPath, true);
                            }
                            catch (Exception copyError)
                            {
                                //Отчет
                                AddToLog($"SaveToOpmxFile. CopySafeFiles.", copyError, true); //чтобы не ругалось на то, что не удалось скопировать
                                nmMessageBox.ShowError($"Ошибка при копировании сохраняемых файлов из каталога:\r\n{srcPath}\r\nв каталог:\r\n{destinationPath}\".");
                            }
                        }
                    } // Copy Safe files

                    //5. Копируем pdf-отчет
                    if (reportSaveCallBack != null)
                    {
                        var destinationDir = iosoPath.GetOpmxReportsRootDir(tmpDir);
                        if (!Directory.Exists(destinationDir))
                        {
                            nmPath.DirectoryCreate(destinationDir);
                        }
                        var destinationPath = Path.Combine(destinationDir, "report.pdf");
                        reportSaveCallBack(destinationPath);
                    } // Copy Reports

                    // 6. Сохранить диаграмму в opmx в каталог отчетов
                    if (projChartImage != null)
                    {
                        var destinationDir = iosoPath.GetOpmxReportsRootDir(tmpDir);
                        if (!Directory.Exists(destinationDir))
                        {
                            nmPath.DirectoryCreate(destinationDir);
                        }
                        var destinationPath = Path.Combine(destinationDir, "diagram.png");
                        projChartImage.Save(destinationPath, ImageFormat.Png);
                    } // save diagram

                    //7: создаем zip
                    nmPath.ZipFileCreateFromDirectory(tmpDir, path, CompressionLevel.Optimal, false);
                    //8: удалем временные данные (в catch не попадает)
                    nmPath.DirectoryDelete(tmpDir, true);
                    if (!string.IsNullOrEmpty(backupFile) && File.Exists(backupFile))
                        File.Delete(backupFile);
                    backupFile = null; // чтобы в файналли не выполнялось
                    return path;
                }
                finally
                {
                    if (Directory.Exists(tmpDir))
                    {
                        nmPath.DirectoryDelete(tmpDir, true);
                    }
                }
            }
            finally
            {
                if (!string.IsNullOrEmpty(backupFile) && File.Exists(backupFile))
                {
                    if (File.Exists(path))
                    {
                        AddToLogAssert($"SaveToOpmxFile. Если был сбой, во время попытки восстановления из резервной копии тут не должно тут быть файла: {path}.");
                        //не в курсе почему файл остался
                        File.Delete(path);
                    }
                    nmPath.FileMove(backupFile, path);
                }
            }
        }


        public static nmProjInfoCls LoadFromOpmxFile(string path, XmlStorageFlags flags = XmlStorageFlags.All, bool extractModels = false, bool assertOnFileFormatError = true)
        {
            //1. сырая распаковка в каталог
            var tmpDir = iosoPath.GetOpmxTmpDir();
            if (Directory.Exists(tmpDir))
            {
                nmPath.DirectoryDelete(tmpDir, true);
            }
            try
            {
                nmPath.DirectoryCreate(tmpDir);

                try
                {
                    nmPath.ZipFileExtractToDirectory(path, tmpDir);
                }
                catch (Exception e)
                {
                    string s = "Ошибка при попытке извлечь содержимое из контейнера:\r\n" + path;
                    AddToLog($"LoadFromOpmxFile. ZipFile.ExtractToDirectory. " + s, e, assertOnFileFormatError);
                    return null;
                }
                var xmlProjPath = Path.Combine(tmpDir, "project.pxml");
                if (!File.Exists(xmlProjPath))
                    xmlProjPath = Path.Combine(tmpDir, "project.xml");
                var xml = XDocument.Load(xmlProjPath);
                var proj = new nmProjInfoCls().FromXml(xml.Element(DefaultXmlName), flags);

                //Считываем данные из бинарного файла
                string binaryProjectPath = Path.Combine(tmpDir, "project.opm");
                if (!File.Exists(binaryProjectPath))
                {
                    AddToLogAssertIf("LoadFromOpmxFile. Не найден opm-файл внутри архива opmx. Он намеренно не добавлен?", true);
                    return proj;
                }
                nmProjInfoCls project = LoadFromBinaryFile(binaryProjectPath);
                project.Name = proj.Name;
                project.Description = proj.Description;

                //файл с индексами точек парето также был перемещен  в node-контейнер
                var paretoPath = GetParetoFilePath(binaryProjectPath);
                //путь до которого надо был переместить индексы
                var projectPath = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path)) + nmMUI.nmMUISupport.nmMainCtlExtens;
                var paretoPathDestination = GetParetoFilePath(projectPath);
                if (File.Exists(paretoPath))
                {
                    //Перемещаем файл с концевыми точками Парето
                    try
                    {
                        if (File.Exists(paretoPathDestination))
                            File.Delete(paretoPathDestination);
                        var destDir = Path.GetDirectoryName(paretoPathDestination);
                        if (!Directory.Exists(destDir))
                            nmPath.DirectoryCreate(destDir);
                        nmPath.FileMove(paretoPath, paretoPathDestination);
                    }
                    catch (Exception cmvParetoError)
                    {
                        var msg = "Не удалось переместить файл с индексами точек Парето из opmx-контейнера в каталог размещения.";
                        AddToLog("LoadFromOpmxFile. " + msg, cmvParetoError, true);

                        nmMessageBox.ShowError(msg);
                    }
                }

                if (extractModels)
                {
                    AddToLog("##################################################################");
                    AddToLog($"Восстановить модели из opmx-контейнера и перенастроиться на них.");

                    //Определяем путь до локальных файлов модели, который был задан ранее:

                    var srcPath = Path.Combine(tmpDir, "Models");
                    if (Directory.Exists(srcPath))
                    {
                        AddToLog($"Каталог существует: {srcPath}");
                        try
                        {
                            var mainPath = nmModelInfo.GetOpmxDestinationDeploymentBasePath(path);
                            var destinationPath = nmModelInfo.GetOpmxContainerModelsPath(mainPath);
                            nmPath.DirectoryCreate(destinationPath);
                            AddToLog($"Переместить каталог по пути: {destinationPath}");
                            iosoExternalManagement.MoveDirectory(srcPath, destinationPath, true);
                            AddToLog($"Реинициализировать пути для моделей.");

                            //реинициализируем пути на локальные файлы моделей:
                            foreach (var m in project.Models)
                            {
                                AddToLog($"======== Модель: {m.Name}========\r\nПуть: {m.LocalPath}");
                                if (m.isEmbedded)
                                {
                                    //пропускаем
                                    AddToLog($"Пропуск. Встроенная модель не может иметь файлы.");
                                    continue;
                                }
                                var connection = lornetroConnectionInfoHelper.LoadConnection(m.connectionSettingsUID);
                                if (!lornetroConnectionInfoHelper.IsLocalConnection(connection))
                                {
                                    AddToLog($"Пропуск. Модель не локальная, connection: {m.connectionSettingsUID}");
                                    continue;
                                }
                                var src = m.GetOpmxContainerModelPath(mainPath);
                                if (!Directory.Exists(src))
                                {
                                    AddToLog($"Пропуск. Каталог модели не включен в контейнер, ожидался здесь: {src}");
                                    continue;
                                }
                                AddToLog($"Базовый путь подменяется на: {src}");
                                m.ReplacePaths(src, true, StringComparison.InvariantCultureIgnoreCase);
                            } // foreach models
                        }
                        catch (Exception e)
                        {
                            AddToLog("Ошибка при попытке развернуть хранилище моделей.", e, true);
                            nmMessageBox.ShowError("Ошибка при попытке развернуть хранилище моделей." + "\r\nСообщение: " + e.Message);
                        }

                        AddToLog("##################################################################");
                    }
                } // extractModels

                //3. восстанаваливаем общее хранилище файлов (если были сохранены)
                var safeFilesDir = iosoPath.GetOpmxSafeFilesRootDir(tmpDir);
                var resultDir = iosoPath.GetSafeFilesRootDirectoryStoredPath(projectPath);
                if (Directory.Exists(safeFilesDir))
                {
                    try
                    {
                        iosoExternalManagement.MoveDirectory(safeFilesDir, resultDir, true);
                    }
                    catch (Exception e)
                    {
                        AddToLog("Ошибка при попытке развернуть cохраняемые файлы.", e, true);
                        nmMessageBox.ShowError("Ошибка при попытке развернуть cохраняемые файлы.");
                    }
                }


                return project;
            }
            catch (Exception e)
            {
                string s = "Ошибка при попытке раскрыть контейнер:\r\n" + path;
                AddToLog(s, e, true);
                nmMessageBox.ShowError(s + "\r\nСообщение: " + e.Message, "Загрузка прервана");
                return null;
            }
            finally
            {
                if(Directory.Exists(tmpDir))
                {
                    nmPath.DirectoryDelete(tmpDir, true);
                }
            }
        }

        public static nmProjInfoCls LoadFromBinaryFile(string sFileName)
        {
            //
            //грузм бинарные данные
            //
            Stream sm = File.Open(sFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            try
            {

                //convert stream to binary and write to file
                sm.Position = 0;
                var formatter = new BinaryFormatter();
                formatter.Binder = new ProjFileBinder();

                var project = (nmProjInfoCls)formatter.Deserialize(sm);

                return project;
            }
            catch (Exception ex)
            {
                AddToLog("LoadFromBinaryFile", ex, true);

                string sErrMsg;
                if(ex.InnerException is nmShared.nmException)
                {
                    sErrMsg = ex.InnerException.Message;
                }
                else
                {
                sErrMsg = ex.Message;
                }
                sErrMsg = string.Format(nmMUISupport.nmMainCtlReadPrjText, sErrMsg);
                System.Exception E = new Exception(sErrMsg);
                throw E;
            }
            finally
            {
                //Close the file
                sm.Close();
                //We are done                
            }
        }

        /// <summary>
        /// Binds only the types that the program writes into a project file and the files written
        /// with it (Pareto lists, templates, the core cache): the types of its own assemblies, which
        /// bear no strong name unlike the framework's and the packages' ones, plain values and the
        /// collections that hold them. Any other type throws SerializationException.
        /// </summary>
        public sealed class ProjFileBinder : System.Runtime.Serialization.SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type t = System.Type.GetType(typeName + ", " + assemblyName, false);
                if (t == null || !IsAllowed(t))
                    throw new System.Runtime.Serialization.SerializationException("Unexpected type in project file: " + typeName);
                return t;
            }

            private static bool IsAllowed(Type t)
            {
                if (t.IsArray)
                    return IsAllowed(t.GetElementType());
                if (t.IsGenericType)
                {
                    Type d = t.GetGenericTypeDefinition();
                    if (d != typeof(List<>) && d != typeof(Dictionary<,>) && d != typeof(KeyValuePair<,>) && d != typeof(HashSet<>)
                        && d != typeof(System.Collections.Concurrent.ConcurrentDictionary<,>)
                        && d.FullName != "System.Collections.Generic.GenericEqualityComparer`1"
                        && d.FullName != "System.Collections.Generic.ObjectEqualityComparer`1"
                        && d.FullName != "System.Collections.Generic.EnumEqualityComparer`1")
                        return false;
                    foreach (Type a in t.GetGenericArguments())
                        if (!IsAllowed(a))
                            return false;
                    return true;
                }
                if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(object) || t == typeof(decimal)
                    || t == typeof(DateTime) || t == typeof(TimeSpan) || t == typeof(Guid) || t == typeof(Color) || t == typeof(ArrayList))
                    return true;
                byte[] token = t.Assembly.GetName().GetPublicKeyToken();
                return !t.Assembly.IsDynamic && (token == null || token.Length == 0);
            }
        }

        public bool SaveReport(Control ctlParent, string path, Bitmap projChartImage,
            System.Windows.Documents.FlowDocument reportUserDescription, iosoProjectDataPoint currentPoint = null,
            PlmParamLinkList plmParamLinks = null
            )
        {
            //Сохранить отчет в формат pdf
            var pdfReporter = new PdfReporter(nmProjInfoCls.Log);

            bool bSuccess = pdfReporter.SavePdfFromFlowDocument(ctlParent, pdfReporter.CreateReportDocument(this, projChartImage, reportUserDescription, currentPoint, plmParamLinks), path);
            if (!bSuccess)
                nmMessageBox.ShowError(ctlParent, $"Не удалось сохранить файл с отчетом по пути:\r\n{path}", "Выгрузка файла отчета");
            return bSuccess;
        }

        public void SaveReport(Control ctlParent, string path, Bitmap projChartImage = null)
        {
           SaveReport(ctlParent, path, projChartImage, null, null, null);
        }

        /// <summary>
        /// Получить строковый ид по файловому параметру 
        /// </summary>
        /// <param name="fpi">Файловый параметр</param>
        /// <returns>Строковый ID в виде строки</returns>
        public string GetStringID(nmFileParamInfo fpi)
        {
            return _stringIDStorage[fpi.ID].ToString();
        }
        public string GetStringID(uint id)
        {
            const string prevError = "GetStringID. Id параметра не найден в хранилище строковых ID";
            if (!this._stringIDStorage.ContainsKey(id))
            {
                var o = this.ElemFromID(id);
                if(o == null)
                {
                    AddToLogAssert(prevError + " и отсутствует в проекте: " + id.ToString());
                }
                else
                {
                    AddToLogAssert(prevError + ": " + id.ToString() + ". В проекте этот элемент есть, его тип: " + o.GetType().ToString());
                }
            }

            return this._stringIDStorage[id].ToString();
        }
        /// <summary>
        /// Инициализировано ли хранилище строковых ID параметров.
        /// (необходимо сразу после загрузки проекта из opmx-контейнера, чтобы оно было не пустым)
        /// </summary>
        /// <returns></returns>
        public bool IsInitedStringIDStorage()
        {
            return this._stringIDStorage.Count > 0;
        }
        /// <summary>
        /// По ID возвращает наименование модели
        /// </summary>
        /// <param name="id">ID параметра</param>
        /// <returns>Имя модели, к которой привязан параметр</returns>
        public string GetModelNameByID(uint id)
        {
            var model = IdToModel(id);
            if (model != null)
                return model.Name;

            return "";
        }

        public uint? GetIDByStringID(string strID)
        {
            foreach (var _ in _stringIDStorage)
            {
                if (_.Value == strID)
                    return _.Key;
            }
            return null;

        }

        /// <summary>
        /// Получить строковый ид по входному параметру 
        /// </summary>
        /// <param name="fpi">Входной параметр</param>
        /// <returns>Строковый ID в виде строки</returns>
        public string GetStringID(nmInTaskParamInfo itpi)
        {
            return _stringIDStorage[itpi.RefID];
        }

        /// <summary>
        /// Получить строковый ид по выходному параметру
        /// </summary>
        /// <param name="fpi">Выходной параметр</param>
        /// <returns>Строковый ID в виде строки</returns>
        public string GetStringID(nmOutTaskParamInfo otpi)
        {
            return _stringIDStorage[otpi.RefID];
        }

        /// <summary>
        /// Получить строковый ид по указанному уникальному ид
        /// </summary>
        /// <param name="sUid">Уникальный ид</param>
        /// <param name="stringID">Вместо возвращаемого параметра</param>
        /// <returns>Было ли в структуре найден строковый ID?</returns>
        public bool TryGetStringID(uint uiRefID, out string stringID)
        {
            return _stringIDStorage.TryGetValue(uiRefID, out stringID);
        }

        /// <summary>
        /// Есть ли в словаре запись с указанным строковым ID
        /// </summary>
        /// <param name="sStringID">Строковый ID</param>
        /// <returns>Факт содержания словаре записи с указанным строковым ID</returns>
        public bool IsPresentStringID(uint uiRefID)
        {
            return _stringIDStorage.ContainsKey(uiRefID);
        }


        /// <summary>
        /// Добавить по указанному ID параметра (входной параметр или задачи или файлового входного параметра) строковый ID
        /// </summary>
        /// <param name="uiID">ID Параметра</param>
        /// <returns>Созданный строковый ID</returns>
        private string AddNewInputStringID(uint uiID)
        {
            // сперва увеличиваем счетчик
            _inputStringIdCurMaxValue++;
            // теперь имя
            string strID = nmParamIdPrefix.In + _inputStringIdCurMaxValue.ToString();
            // теперь добавляем в словарь
           _stringIDStorage.Add(uiID, strID);
            // возвращаем 
            return strID;
            
        }

        /// <summary>
        /// метод нужен внешним объектам для сведения самостоятельно создаваемых id
        /// </summary>
        public string AddNewSharedStringID(uint uiID)
        {
            // сперва увеличиваем счетчик
            _sharedStringIdCurMaxValue++;
            // теперь имя
            string strID = nmParamIdPrefix.Shared + _sharedStringIdCurMaxValue.ToString();
            // теперь добавляем в словарь
            _stringIDStorage.Add(uiID, strID);
            // возвращаем 
            return strID;

        }

        /// <summary>
        /// Добавить по указанному ID параметра (выходной файлвоый параметр или задачи) строковый ID
        /// </summary>
        /// <param name="uiID">ID Параметра</param>
        /// <returns>Созданный строковый ID</returns>
        private string AddNewOutputStringID(uint uiID)
        {
            // сперва увеличиваем счетчик
            _outputStringIdCurMaxValue++;
            // теперь имя
            string strID = nmParamIdPrefix.Out + _outputStringIdCurMaxValue.ToString();
            // теперь добавляем в словарь
            _stringIDStorage.Add(uiID, strID);
            // возвращаем 
            return strID;

        }


        /// <summary>
        /// Заменить в указанной фомуле идентификаторы параметров
        /// </summary>
        /// <param name="sFormula">проверяемая формула</param>
        /// <param name="hashOldID_NewIDMap">соответствие старого ID идентификтору нового параметра</param>
        /// <returns>Сформированная формула</returns>
        private string ReplaceIDInFormula(string sFormula, Dictionary<string, string> old2NewID)
        {
            StringBuilder sBuilder = new StringBuilder();

            int currentIdLength = 0;
            int restStartPos = 0;									//  индекс последнего обработанного символа

            for (int i = 0; i <= sFormula.Length; i++)
            {														//  проходим по символам формулы
                if (i == sFormula.Length || "^=+-*/ ().,;".IndexOf(sFormula[i]) >= 0)
                {			    // анализируем текущий символ: если конец строки или
                    // разделитель, то обрабатываем очередное слово 

                    string sNewInpID = null;
                    if (currentIdLength > 0)
                    {								//  не разделитель (найдено слово)?
                        var sParName = sFormula.Substring(i - currentIdLength, currentIdLength).ToUpper();
                        if (old2NewID.TryGetValue(sParName, out sNewInpID))
                        {							 //  нашли его в хэше входных параметров?
                            //    то добавляем часть формулы от restStartPos до
                            sBuilder.Append(sFormula.Substring(restStartPos, i - currentIdLength - restStartPos));//найденного слова
                            sBuilder.Append(sNewInpID);// замещ. слово и фиксируем конец 
                                                       // обработанной части формулы
                            restStartPos = i; // фиксируем конец проверенной части 
                        }                     // формулы

                        currentIdLength = 0;
                    }
                }
                else
                {															// текущий символ не разделитель, то он позиция последнего символа в строке + 1
                    currentIdLength++;										//  фиксируем его в слове
                }

            }															// пока не закончится                                                                            // формула
            if (restStartPos < sFormula.Length)
            {															//  проверенная строка не последняя? 
                sBuilder.Append(sFormula.Substring(restStartPos, sFormula.Length - restStartPos));							// то присоединяем ее остаток к result
            }

            return sBuilder.ToString();									// возвращаем полученную строку
        }

        /// <summary>
        /// Заменить в указанной фомуле идентификаторы параметров
        /// </summary>
        /// <param name="sFormula">проверяемая формула</param>
        /// <param name="hashOldID_NewIDMap">соответствие старого ID идентификтору нового параметра</param>
        /// <returns>Сформированная формула</returns>
        public string ReplaceIDInPythonSRC(string sFormula, Dictionary<string, string> old2NewID)
        {
            StringBuilder sBuilder = new StringBuilder();

            int currentIdLength = 0;
            int restStartPos = 0;									//  индекс последнего обработанного символа

            string DIVIDERS = "^=+-*/" // знаки математических операций
            + " ().,;\n\r\t"; // знаки, ограничивающие переменную

            for (int i = 0; i <= sFormula.Length; i++)
            {														//  проходим по символам формулы
                if (i == sFormula.Length || DIVIDERS.IndexOf(sFormula[i]) >= 0)
                {			    // анализируем текущий символ: если конец строки или
                    // разделитель, то обрабатываем очередное слово 

                    string sNewInpID = null;
                    if (currentIdLength > 0)
                    {								//  не разделитель (найдено слово)?
                        var sParName = sFormula.Substring(i - currentIdLength, currentIdLength).ToUpper();
                        if (old2NewID.TryGetValue(sParName, out sNewInpID))
                        {							 //  нашли его в хэше входных параметров?
                                                     //    то добавляем часть формулы от restStartPos до
                            sBuilder.Append(sFormula.Substring(restStartPos, i - currentIdLength - restStartPos));//найденного слова
                            sBuilder.Append(sNewInpID);// замещ. слово и фиксируем конец 
                                                       // обработанной части формулы
                            restStartPos = i; // фиксируем конец проверенной части 
                        }                     // формулы

                        currentIdLength = 0;
                    }
                }
                else
                {															// текущий символ не разделитель, то он позиция последнего символа в строке + 1
                    currentIdLength++;										//  фиксируем его в слове
                }

            }															// пока не закончится                                                                            // формула
            if (restStartPos < sFormula.Length)
            {															//  проверенная строка не последняя? 
                sBuilder.Append(sFormula.Substring(restStartPos, sFormula.Length - restStartPos));							// то присоединяем ее остаток к result
            }

            return sBuilder.ToString();									// возвращаем полученную строку
        }

        public void CorrectFormulaForNewSringID()
        {
            this.SynchronizeModels();

            foreach (nmTaskInfo task in this.Tasks)
            {						// проходим по всем задачам
                Dictionary<string, string> old2NewID = new Dictionary<string, string>();
                foreach (nmInTaskParamInfo taskInpPar in task.InParams)
                {
                    old2NewID.Add(taskInpPar.StringID, GetStringID(taskInpPar));								// инициализируем синхронизированный список входных параметров
                }
                foreach (nmOutTaskParamInfo otpi in task.OutParams)
                {
                    old2NewID.Add(otpi.StringID, GetStringID(otpi));								// инициализируем синхронизированный список выходных параметров
                }

                foreach (nmInTaskParamInfo tip in task.InParams)
                {
                    if (nmInTaskParamType.Dependent == tip.Type)
                    {
                        tip.Formula = ReplaceIDInFormula(tip.Formula, old2NewID);
                    }
                }
                
                foreach (nmSyntheticTaskParamInfo stpi in task.SyntheticParams)
                {
                    stpi.Formula = ReplaceIDInFormula(stpi.Formula, old2NewID);
                }
            }
        }

        #endregion Object operations

        //--------------|
        #region обработка объектов
        #region файловые параметры

        public void AddFileParam ( nmDataFileInfo f, nmFileParamInfo p)
        {
            f.Params.Add(p);
            AddNewStringID (p);
        }
        public void AddNewStringID ( nmFileParamInfo p)
        {
            if (p.Format.FormatType == nmFileParamFormatType.String) // строковые параметры сохраняются без формирования нового id
                return;

            if (p.Type == nmFileParamType.Out)
                AddNewOutputStringID (p.ID);
            else
                AddNewInputStringID (p.ID);
        }

        #endregion файловые параметры

        //--------------|
        #endregion обработка объектов
        //--------------|

        #region ##################################################################################################### Свойства

        #region Dynamic Properties
        public object oCurrentGraph
        {
            get { return _oCurrentGraph; }
            set { _oCurrentGraph = value; }
        }

        public object oCurrentGrid
        {
            get { return _oCurrentGrid; }
            set { _oCurrentGrid = value; }
        }
        #endregion

        #region ------------------------------ Статистика

        private void ClearStatusStat (uint task_or_study_id)
        {
            if (CalcStatistics.ContainsKey(task_or_study_id))
            {
                CalcStatistics.Remove(task_or_study_id);
            }
        }
        public void SetStatusStat(uint task_or_study_id, Dictionary<uint, ModelStatus> value)
        {
            if (CalcStatistics.ContainsKey (task_or_study_id))
            {
                CalcStatistics[task_or_study_id] = value;    
            }
            else
            {
                CalcStatistics.Add(task_or_study_id, value);
            }
        }
        public Dictionary<uint, ModelStatus> GetStatusStat(uint task_or_study_id)
        {
            Dictionary<uint, ModelStatus> model_2_status;
            if (!CalcStatistics.TryGetValue(task_or_study_id, out model_2_status))
            {
                return null;
            }
            else
            {
                return model_2_status;
            }
        }

        #endregion ------------------------------ Статистика

        public static List<Color> GradientColorsDefault
        {
            get
            {
                return new List<Color> { Color.Indigo, Color.Blue, Color.Cyan, Color.Lime, Color.Yellow, Color.Orange, Color.Red};
            }
        }

        /// <summary>
        /// Синхронизированная задача - та, которая используется при вызова функций в потоке расчетов
        /// </summary>
        public nmTaskInfo SharedSynchronizedTask
        {
            get
            {
                if (_sharedSynchronizedTask == null)
                {
                    int in_count = nmTaskParamHelper.GetInputParamsCount(this);
                    int out_count = nmTaskParamHelper.GetOutputParamsCount(this);
                        SharedSynchronizedTask = Default.Task.CreateCopy(false);
                        SynchronizeTask(SharedSynchronizedTask, in_count, out_count);
                }
                return _sharedSynchronizedTask;
            }
            set
            {
                _sharedSynchronizedTask = value;
            }
        }
        /// <summary>
        /// текущий признак запущенного процесса 
        /// </summary>
        public nmProjectMode Mode
        {
            get { return _mode; }
            set 
            {
                if (_mode == value)
                    return;
                _mode = value; 
            }
        }

        // источники точек для построения диаграммы множества точек Парето

        /// <summary>
        /// Список источников точек для построения диаграммы множества точек Парето в режиме выбора решигелей из области Парето для системы, полученной из
        /// режима параметрического исследования и для режима расчета одной системы
        /// </summary>
        [NonSerialized] 
        private Dictionary<int, ParametricStudyPointSource> _mapParametricStudyAllPoints = new Dictionary<int, ParametricStudyPointSource>();

        private object lockObject_CollectLoopModels = new object();

        /// <summary>
        /// Точка и её данные для ParamStudySelection
        /// </summary>
        [NonSerialized]
        public iosoProjectDataPoint CurrentPoint = new iosoProjectDataPoint();

        #endregion ##################################################################################################### Свойства

    }
}
