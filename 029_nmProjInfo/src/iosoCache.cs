/*
 * Caches the state of a calculation call as XML under a cache folder derived from the project file
 * path, so a later run can restore it. Each call on each core gets its own "callIndex_coreNumber"
 * subfolder holding CallData.xml, written by SaveCurrentCall and read back by LoadCurrentCall:
 * input data, temporary in/out parameters, and each model's connection id, calculation state and
 * transfer file paths. CommonInfo.xml at the cache root records the core id, whether a task was
 * running and how many points were calculated; SaveCommonInfo writes it, and LoadCommonInfo,
 * isCacheExists and isCacheRestorable use it to decide whether the cache matches the current run.
 * FindCoreCache locates a core's folder, and Clear removes the whole cache.
 */
using System;
using System.Collections.Generic;

namespace nmProjInfo
{
    public class iosoCache
    {
        /// <summary>
        /// Name pattern of the per-call folders, call index then core number; FindCoreCache puts
        /// "*" in the first slot to get a search pattern such as "*_3".
        /// </summary>
        private const string csCacheCorePathPattern = "{0}_{1}";


        /// <summary>
        /// Writes one child element named clnName with an Item per value holding RefID and the
        /// double value; values are formatted with the current thread culture and parsed back with
        /// it, so they round-trip only when saving and loading run under the same culture.
        /// </summary>
        private static void XmlAppendParamCln (System.Xml.XmlNode nodeParent, nmParamValueCln cln, string clnName)
        {
            System.Xml.XmlNode nodeCln = nmShared.XmlHelper.XmlAppendNode(nodeParent.OwnerDocument, nodeParent, clnName, null);

            foreach (nmParamValue pv in cln)
            {
                System.Xml.XmlNode nodeItem = nmShared.XmlHelper.XmlAppendNode(nodeParent.OwnerDocument, nodeCln, "Item", null);
                nmShared.XmlHelper.XmlAppendAtribute(nodeParent.OwnerDocument, nodeItem, "RefID", pv.RefID.ToString());
                nmShared.XmlHelper.XmlAppendAtribute(nodeParent.OwnerDocument, nodeItem, "Val", pv.Val.dbl.ToString(System.Threading.Thread.CurrentThread.CurrentCulture));
            }
        }

        private static void XmlAppendParamCln(System.Xml.XmlNode nodeParent, nmOptimizerLib.AMAnInVal[] arr, string clnName)
        {
            // A null array writes no element at all; the matching loader then finds no Items and
            // produces an empty array rather than null.
            if (arr == null)
                return;

            System.Xml.XmlNode nodeCln = nmShared.XmlHelper.XmlAppendNode(nodeParent.OwnerDocument, nodeParent, clnName, null);

            foreach (nmOptimizerLib.AMAnInVal pv in arr)
            {
                System.Xml.XmlNode nodeItem = nmShared.XmlHelper.XmlAppendNode(nodeParent.OwnerDocument, nodeCln, "Item", null);
                nmShared.XmlHelper.XmlAppendAtribute(nodeParent.OwnerDocument, nodeItem, "ID", pv.iID.ToString());
                nmShared.XmlHelper.XmlAppendAtribute(nodeParent.OwnerDocument, nodeItem, "Val", pv.dVal.ToString(System.Threading.Thread.CurrentThread.CurrentCulture));
            }
        }


        private static void XmlFillParamCln(System.Xml.XmlDocument xmlDoc, nmParamValueCln cln, string clnName)
        {
            // The collection is cleared first, so a missing section in the file leaves it empty
            // instead of keeping the previous values.
            cln.Clear();
            // Reads from under TmpProjInfo, the same place SaveCurrentCall writes InParams and
            // OutParams.
            System.Xml.XmlNodeList nodeL = xmlDoc.SelectNodes("/Root/TmpProjInfo/" + clnName + "/Item");
            if (nodeL != null)
            {
                foreach (System.Xml.XmlNode node in nodeL)
                {
                    try
                    {
                        // An Item with a missing attribute or an unparsable id or value is skipped
                        // silently, and the remaining Items still load.
                        cln.AddNew(uint.Parse(node.Attributes["RefID"].Value),
                                   node.Attributes["Val"].Value,
                                   System.Threading.Thread.CurrentThread.CurrentCulture);
                    }
                    catch (Exception exInner) { }
                }
            }
        }

        private static void XmlFillParamCln(System.Xml.XmlDocument xmlDoc, string clnName, out nmOptimizerLib.AMAnInVal[] arr)
        {
            List<nmOptimizerLib.AMAnInVal> lstA = new List<nmOptimizerLib.AMAnInVal>();
            // Reads directly under Root, where SaveCurrentCall writes AmInData; bad Items are
            // skipped as in the other loader.
            System.Xml.XmlNodeList nodeL = xmlDoc.SelectNodes("/Root/" + clnName + "/Item");
            if (nodeL != null)
            {
                foreach (System.Xml.XmlNode node in nodeL)
                {
                    try
                    {
                        nmOptimizerLib.AMAnInVal an = new nmOptimizerLib.AMAnInVal();
                        an.iID = int.Parse(node.Attributes["ID"].Value);
                        an.dVal = double.Parse(node.Attributes["Val"].Value, System.Threading.Thread.CurrentThread.CurrentCulture);
                        lstA.Add(an);
                    }
                    catch (Exception exInner) { }
                }
            }

            arr = lstA.ToArray();
        }



        /// <summary>
        /// Кеширование данных в папку кеша [callIndex]_[coreNumber].
        /// Возвращает true - если запись завершилась успешно.
        /// Иногда, при очень параллельном обращении к SaveCurrentCall, в строчке
        /// objXmlDoc.Save нет доступа к папке кеша!!!
        /// </summary>
        public static bool SaveCurrentCall(nmProjInfoCls projInfo, int coreNumber, int callIndex, iosoLog.nmLog log)
        {
            // Locks TmpProjInfo, the same object LoadCurrentCall locks while refilling InParams
            // and OutParams, so a save never serializes collections that are half reloaded.
            lock (projInfo.TmpProjInfo)
            {
                try
                {
                    // Папка кеша для текущего процесса

                    string strFolderPath = getCacheCorePath(projInfo.ProjFilePath, callIndex, coreNumber);
                    log.Add(string.Format("iosoCache.SaveCurrentCall (coreNumber: {0}, callIndex: {1}). Path:{2}", coreNumber, callIndex, strFolderPath));

                    // The folder is created on demand; CallData.xml inside it is rewritten on
                    // every save of that call and core.
                    if (!System.IO.Directory.Exists(strFolderPath))
                    {
                        nmShared.nmPath.DirectoryCreate(strFolderPath);
                    }

                    strFolderPath += @"\CallData.xml";

                    System.Xml.XmlDocument objXmlDoc = new System.Xml.XmlDocument();

                    // Write the processing instruction node.
                    System.Xml.XmlProcessingInstruction procInstruction =
                    objXmlDoc.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
                    objXmlDoc.AppendChild(procInstruction);

                    System.Xml.XmlNode nodeRoot = nmShared.XmlHelper.XmlAppendNode(objXmlDoc, objXmlDoc, "Root", null);

                    // Входные условия
                    XmlAppendParamCln(nodeRoot, projInfo.InData.arrAnInVal, "AmInData");

                    // Закешировали временые входы...
                    System.Xml.XmlNode  nodeTmpProjInfo = nmShared.XmlHelper.XmlAppendNode(objXmlDoc, nodeRoot, "TmpProjInfo", null);

                    // InParams and OutParams go under TmpProjInfo while AmInData sits directly
                    // under Root; the loaders read from exactly these paths.
                    XmlAppendParamCln(nodeTmpProjInfo, projInfo.TmpProjInfo.InParams, "InParams");

                    XmlAppendParamCln(nodeTmpProjInfo, projInfo.TmpProjInfo.OutParams, "OutParams");

                    // Кешируемые модели
                    {
                        // Массив вызываемых моделей
                        System.Xml.XmlNode  nodeModels = nmShared.XmlHelper.XmlAppendNode(objXmlDoc, nodeRoot, "Models", null);
                        foreach (nmModelInfo model in projInfo.Models)
                        {
                            // Each model stores its ID, connection id and numeric
                            // CalculationState; LoadCurrentCall finds models again by this ID, so
                            // IDs must stay the same between save and load.
                            System.Xml.XmlNode  nodeModel = nmShared.XmlHelper.XmlAppendNode(nodeModels, "Model", null);
                            nmShared.XmlHelper.XmlAppendAtribute(nodeModel, "ID", model.ID.ToString());
                            nmShared.XmlHelper.XmlAppendAtribute(nodeModel, "ConnectionID", model.connectionSettingsUID);
                            nmShared.XmlHelper.XmlAppendAtribute(nodeModel, "CalculationState", ((int)(model.CalculationState)).ToString());

                            // Кешируемые файлы модели
                            System.Xml.XmlNode  nodeFilesRoot = null;
                            foreach (nmDataFileInfo inF in model.InFiles)
                            {
                                // Only input files whose transfer file has a nonzero ID and a
                                // nonempty path are recorded; the Files element is created on the
                                // first such file, so a model without any gets no Files node.
                                if ((inF.nmdfiTransferFile != null) && (inF.nmdfiTransferFile.ID != 0) && (!string.IsNullOrEmpty(inF.nmdfiTransferFile.FileDataPath)))
                                {
                                    if (nodeFilesRoot == null)
                                    {
                                        nodeFilesRoot = nmShared.XmlHelper.XmlAppendNode(nodeModel, "Files", null);
                                    }

                                    // The File text is the transfer file path, and its ID
                                    // attribute is the input file's own ID, which LoadCurrentCall
                                    // uses to find the entry in model.InFiles.
                                    nmShared.XmlHelper.XmlAppendAtribute(
                                        nmShared.XmlHelper.XmlAppendNode(nodeFilesRoot, "File", inF.nmdfiTransferFile.FileDataPath),
                                        "ID",
                                        inF.ID.ToString());
                                }
                            }
                        }
                    }

                    log.Add("SaveCurrentCall. Save document.");
                    objXmlDoc.Save(strFolderPath);
                }
                catch (Exception ex)
                {
                    // Any failure inside the lock, including folder creation or the final write,
                    // is logged and reported as false.
                    log.Add("SaveCurrentCall, objXmlDoc.Save.", ex, true);
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Загружает закешированные данные в projInfo.
        /// Не анализирует: в каком случае загружать данные.
        /// </summary>
        public static bool LoadCurrentCall(nmProjInfoCls projInfo, int coreNumber, int callIndex, iosoLog.nmLog log)
        {
            // Builds the same folder SaveCurrentCall used for this call index and core, then
            // delegates to the path overload.
            return LoadCurrentCall(projInfo, getCacheCorePath(projInfo.ProjFilePath, callIndex, coreNumber), log);
        }


        public static bool LoadCurrentCall(nmProjInfoCls projInfo, string path, iosoLog.nmLog log)
        {
            // Папка кеша для текущего процесса
            if (!System.IO.Directory.Exists(path)) {
                // Returns false only when the folder is missing or the XML cannot be loaded; after
                // that it returns true even if single models or files were skipped.
                return false;
            }

            path += @"\CallData.xml";

            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            try
            {
                xmlDoc.Load(path);
            }
            catch (Exception ex)
            {
                log.Add("SaveCurrentCall, xmlDoc.Load", ex, true);
                return false;
            }

            // Входные данные
            XmlFillParamCln(xmlDoc, "AmInData", out projInfo.InData.arrAnInVal);

            // The input data above is refilled outside the lock; only the TmpProjInfo collections
            // are refilled under it, pairing with SaveCurrentCall.
            lock (projInfo.TmpProjInfo)
            {
                XmlFillParamCln(xmlDoc, projInfo.TmpProjInfo.InParams, "InParams");
                XmlFillParamCln(xmlDoc, projInfo.TmpProjInfo.OutParams, "OutParams");
            }

            // ЗАГРУЗКА КЕШИРОВАННЫХ ДАННЫХ ИЗ МОДЕЛЕЙ

            System.Xml.XmlNodeList nodeL = xmlDoc.SelectNodes("/Root/Models/Model");
            if (nodeL != null)
            {
                foreach (System.Xml.XmlNode nodeModel in nodeL)
                {
                    try
                    {
                        // A zero or missing ID, an unknown model or a missing connection id skips
                        // the whole model entry, so neither its state nor its files are restored.
                        uint modelId = (uint)nmShared.XmlHelper.XmlGetAtributeInt(nodeModel, "ID", 0);
                        if (0 == modelId)
                        {
                            nmProjInfoCls.AddToLogAssertIf("iosoCache.LoadCurrentCall. Cannot get modelId from model node.", true);
                            continue;
                        }

                        nmModelInfo model = projInfo.Models[modelId];
                        if (model == null)
                        {
                            log.Add("iosoCache.LoadCurrentCall. Cannot get model by modelId: " + modelId.ToString(), true);
                            continue;
                        }

                        string strConnectionUid = nmShared.XmlHelper.XmlGetAtribute(nodeModel, "ConnectionID", null);

                        if (string.IsNullOrEmpty(strConnectionUid))
                        {
                            log.Add("iosoCache.LoadCurrentCall. Cannot get CalculationState by model: \"" + model.Name + "\"", true);
                            continue;
                        }
                        else
                        {
                            model.connectionSettingsUID = strConnectionUid;
                        }

                        // A missing state is only logged; the model's connection id was already
                        // applied and its files are still restored.
                        int calculationState = nmShared.XmlHelper.XmlGetAtributeInt(nodeModel, "CalculationState", -1);
                        if (-1 == calculationState)
                        {
                            log.Add("iosoCache.LoadCurrentCall. Cannot get CalculationState by model: \"" + model.Name + "\"", true);
                        }
                        else
                        {
                            model.CalculationState = (iosoModelCalculationState)calculationState;

                            // При перезагрузке модели, она закончила свою работу в контексте cached core...
                            if (iosoModelCalculationState.Started == model.CalculationState)
                            {
                                model.CalculationState = iosoModelCalculationState.Cached;
                            }
                        }

                        // Закешированные файлы загружаемой модели
                        System.Xml.XmlNodeList nodeFiles = nodeModel.SelectNodes("Files/File");
                        if (nodeFiles != null)
                        {
                            // A transfer path is applied only when the file ID is nonzero, known
                            // in InFiles, has a transfer object, the path text is nonempty and the
                            // file exists on disk; every other case is logged and skipped.
                            foreach (System.Xml.XmlNode nodeFile in nodeFiles)
                            {
                                uint fileModelDataID = (uint)nmShared.XmlHelper.XmlGetAtributeInt(nodeFile, "ID", 0);
                                if (fileModelDataID == 0)
                                {
                                    log.Add("iosoCache.LoadCurrentCall. Cannot get fileId from file node of the model: \"" + model.Name + "\"", true);
                                    continue;
                                }

                                nmDataFileInfo file = model.InFiles[fileModelDataID];
                                if (file == null)
                                {
                                    log.Add("iosoCache.LoadCurrentCall. Unknown fileId: " + fileModelDataID.ToString() + " for the model: \"" + model.Name + "\"", true);
                                    continue;
                                }

                                if (null == file.nmdfiTransferFile)
                                {
                                    log.Add("iosoCache.LoadCurrentCall. Transfer source file not expected for the fileId: " + fileModelDataID.ToString() + " of the model: \"" + model.Name + "\"", true);
                                    continue;
                                }

                                string str = nodeFile.InnerText;

                                if (string.IsNullOrEmpty(str))
                                {
                                    log.Add("iosoCache.LoadCurrentCall. No transfer source file path for the fileId: " + fileModelDataID.ToString() + " of the model: \"" + model.Name + "\"", true);
                                    continue;
                                }

                                if (!System.IO.File.Exists(str))
                                {
                                    log.Add("iosoCache.LoadCurrentCall. Transfer source file not exists:\r\n" + str + "\r\nfor the fileId: " + fileModelDataID.ToString() + " of the model: \"" + model.Name + "\"", true);
                                    continue;
                                }

                                log.Add("iosoCache.LoadCurrentCall. Transfer source file path loaded successfully: " + str);
                                file.nmdfiTransferFile.FileDataPath = str;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception in one model is logged and loading continues with the next
                        // model.
                        log.Add("LoadCurrentCall. Load Models.", ex);
                        continue;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Сохраняет в файл проекта данные об алгоритме обращения -
        /// какие в каком порядке происходило обращение к моделям!
        /// </summary>
        public static bool SaveCommonInfo(nmProjInfoCls projInfo, string coreId, bool isTask)
        {
            // The count comes from the selected task's calculation protocol when isTask is set,
            // otherwise from the parametric study's calculated points; isCacheRestorable later
            // compares against this number.
            int calculatedCount = (isTask)
                                      ? projInfo.Tasks.SelectedTask.CalcProtocol.Count
                                      : projInfo.GetParametricStudioCalculatedProtocolPointCount();

            return SaveCommonInfo(projInfo.ProjFilePath, coreId, isTask, calculatedCount, projInfo.LogCalcCore);
        }


        public static bool SaveCommonInfo(string projFilePath, string coreId, bool isTask, int calculatedCount, 
                                                                 iosoLog.nmLog log)
        {
            string path = getCachePath(projFilePath);
            if (!System.IO.Directory.Exists(path))
            {
                // The cache root is created if needed, and CommonInfo.xml is overwritten on each
                // call.
                nmShared.nmPath.DirectoryCreate(path);
            }

            path += @"\CommonInfo.xml";

            System.Xml.XmlDocument commonXml = new System.Xml.XmlDocument();

            // Write the processing instruction node.
            System.Xml.XmlProcessingInstruction procInstruction =
            commonXml.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
            commonXml.AppendChild(procInstruction);

            System.Xml.XmlNode nodeRoot = nmShared.XmlHelper.XmlAppendNode(commonXml, commonXml, "Root", null);

            System.Xml.XmlNode nodeCommon = nmShared.XmlHelper.XmlAppendNode(commonXml, nodeRoot, "CommonInfo", null);
            nmShared.XmlHelper.XmlAppendAtribute(nodeCommon.OwnerDocument, nodeCommon, "CoreId", coreId);
            // Written as "True" or "False" so that bool.TryParse in LoadCommonInfo reads it back.
            nmShared.XmlHelper.XmlAppendAtribute(nodeCommon.OwnerDocument, nodeCommon, "isTask", ((isTask) ? @"True" : @"False"));
            nmShared.XmlHelper.XmlAppendAtribute(nodeCommon.OwnerDocument, nodeCommon, "CalculatedCount", calculatedCount.ToString());

            try
            {
                commonXml.Save(path);
            }
            catch (Exception ex)
            {
                // A failed write returns false without adding a log entry.
                return false;
            }

            if (log != null)
                log.Add("CoreId cached: " + coreId + "isTask: " + isTask.ToString());

            return true;
        }

        public static iosoCachedCommonInfo LoadCommonInfo(string projFilePath, iosoLog.nmLog log)
        {
            string path = getCachePath(projFilePath);
            path += @"\CommonInfo.xml";

            // These defaults are returned when the file is missing, cannot be loaded or has no
            // CommonInfo node; a null CoreId is what isCacheExists treats as no cache.
            iosoCachedCommonInfo result = new iosoCachedCommonInfo();
            result.CoreId = null;
            result.isTask = false;
            result.CaclulatedCount = 0;

            if (System.IO.File.Exists(path))
            {
                System.Xml.XmlDocument cachedXml = new System.Xml.XmlDocument();
                
                try
                {
                    cachedXml.Load(path);
                }
                catch ( Exception ex) {
                    return result;
                }

                System.Xml.XmlNodeList nodes = cachedXml.SelectNodes("/Root/CommonInfo");
                if (nodes == null || nodes.Count == 0)
                    return result;

                System.Xml.XmlNode nodeCommonInfo = nodes[0];

                try
                {
                    // A missing attribute throws and returns whatever was read so far, e.g. CoreId
                    // set but isTask still false; a value TryParse cannot read leaves false or 0.
                    result.CoreId = nodeCommonInfo.Attributes["CoreId"].Value;
                    bool.TryParse(nodeCommonInfo.Attributes["isTask"].Value, out result.isTask);
                    int.TryParse(nodeCommonInfo.Attributes["CalculatedCount"].Value, out result.CaclulatedCount);
                }
                catch (Exception ex) {
                    return result;
                }

                if (log != null)
                    log.Add("CoreId is loaded: " + result.CoreId +
                            ", isTask = " + result.isTask.ToString() +
                            ", CalculatedCount = " + result.CaclulatedCount.ToString());
            } else
            {
                if (log != null)
                    log.Add("Cached BaseInfo is not exists.");
            }

            return result;
        }


        /// <summary>
        /// Очищает кеш...
        /// </summary>
        public static bool Clear(string projFilePath, iosoLog.nmLog log, bool force)
        {
            string path = getCachePath(projFilePath);
            
            // A missing cache folder counts as already cleared.
            if (!System.IO.Directory.Exists(path))
            {
                log.Add("iosoCache folder is already clear: " + path);
                return true;
            }

            // Without force, the folder is deleted only if it has no subfolders, i.e. no per-call
            // caches remain; otherwise it is kept and true is still returned.
            if (!force)
            {
                string[] dirs = System.IO.Directory.GetDirectories(path);
                force = dirs.Length == 0;
            }

            if (force)
            {
                try
                {
                    if (System.IO.Directory.Exists(path))
                    {
                        nmShared.nmPath.DirectoryDelete(path, true);
                    }
                }
                catch (Exception ex) {
                    // Delete errors go to the shared log; the method still logs the folder as
                    // clear and returns true, so the result does not show whether deletion worked.
                    nmShared.SharedLog.AddToLog("iosoCache.Clear. nmPath.DirectoryDelete error: " + path, ex, true);
                }

                log.Add("iosoCache folder is clear. nmPath.DirectoryDelete: " + path);
            }

            return true;
        }

        public static string getCachePath(string projFilePath)
        {
            return nmShared.iosoPath.GetCalcCachePath(projFilePath);
        }

        public static string getCacheCorePath(string projFilePath, int callIndex, int coreNumber)
        {
            // E.g. callIndex 12 on core 3 gives "<cache>\12_3", the form that FindCoreCache
            // searches for and LoadCachedCallIndexes splits.
            return string.Format("{2}\\{0}_{1}", callIndex, coreNumber, getCachePath(projFilePath));
        }

        /// <summary>
        /// Ищет путь кеширования для поиска запускающего первый раз.
        /// Возвращает null - если подходящего каталога не нашлось...
        /// </summary>
        public static string FindCoreCache(string projFilePath, int coreNumber)
        {
            string cachePath = getCachePath(projFilePath);

            // Returns null when there is no cache folder, when listing fails, or when no folder
            // belongs to this core.
            if (!System.IO.Directory.Exists(cachePath))

                return null;

            string[] dirs = null;
            
            try {
                dirs = System.IO.Directory.GetDirectories(cachePath, 
                                                          string.Format(csCacheCorePathPattern, "*", coreNumber));
            }
            catch (Exception ex)
            {
                nmProjInfoCls.AddToLog("FindCoreCache: Directory.GetDirectories FAILED!\r\n" + cachePath, ex, true);
            }
                                                      

            if (dirs == null || dirs.Length == 0)
            {
                return null;
            }
            else
            {
                // More than one folder for the same core logs an assert, and the first one listed
                // is returned; Directory.GetDirectories does not promise any order.
                nmProjInfoCls.AddToLogAssertIf("FindCoreCache: dirs.Length > 1. " + cachePath + "\\" + string.Format(csCacheCorePathPattern, "*", coreNumber), dirs.Length > 1);

                return dirs[0];
            }
        }

        private static iosoCachedCallInfo[] LoadCachedCallIndexes(string projFilePath)
        {
            string[] dirs = System.IO.Directory.GetDirectories(getCachePath(projFilePath));
            if (dirs == null)
                return new iosoCachedCallInfo[0];

            List<iosoCachedCallInfo> lst = new List<iosoCachedCallInfo>();
            for (int i = 0; i < dirs.Length; i++)
            {
                // Splits at the last underscore, so "12_3" gives Index 12 and Core 3; names
                // without an underscore after the first character or with non-integer parts are
                // skipped. GetDirectories throws if the cache folder is absent.
                string filePath = System.IO.Path.GetFileNameWithoutExtension(dirs[i]);
                int index = filePath.LastIndexOf("_");
                if (index > 0 && index < filePath.Length)
                {
                    string part1 = filePath.Substring(0, index);
                    string part2 = filePath.Substring(index + 1);

                    iosoCachedCallInfo obj = new iosoCachedCallInfo();
                    if (int.TryParse(part1, out obj.Index)
                        && int.TryParse(part2, out obj.Core))
                    {
                        lst.Add(obj);
                    }
                }
            }
            return lst.ToArray();
        }



        /// <summary>
        /// 1. НЕ ПРОВЕРЯЕТ содержимое папки кеша  - т.е это не assert а просто проверка.
        /// 2. Обеспечивает неблокирование файла
        /// </summary>
        public static bool isCacheExists(string projFilePath)
        {
            // True only when CommonInfo.xml loads and its CoreId attribute is read; the per-call
            // folders are not inspected, and no log is passed.
            return LoadCommonInfo(projFilePath, null).CoreId != null;
        }

        public static bool isCacheRestorable(iosoCachedCommonInfo info, int calculatedCount)
        {
            // E.g. cached 10 and current 12 logs an assert and gives false; 10 and 10 gives true;
            // 10 and 7 gives false so the point is calculated again.
            if (info.CaclulatedCount < calculatedCount)
            {
                nmProjInfoCls.AddToLogAssertIf("Рассинхронизация. Кешированный индекс обращения меньше или равен записанному.", true);
                return false;
            }

            // Все прекрасно. Это работа в тех же контекстах
            if (info.CaclulatedCount == calculatedCount)
                return true;

            // Можно вернуть false. Буде идти пересчет точки....
            // 0 - те в контексте вышестоящего задания
            return false;
        }
        
    }
}
