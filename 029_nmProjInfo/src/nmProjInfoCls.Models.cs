/*
 * Adds models to the project, works out which project IDs a loopback transfer may not target, maps
 * model parameters to positions in calculation protocols, keeps per-model approximation maps in
 * step with protocol call indexes, gives a merged template project fresh IDs and unique names,
 * rebuilds CPU and process lists, and reloads parameter default values. The methods share the
 * project's Models, Connections, ModelsProcesses and CPU list, and mirror CPU changes into
 * ActiveProject when it is a different object. Protocol index maps from
 * GetModelParamsToProtocolMap feed CollectModelProtocolParams, which the data-key and
 * approximation collectors use. Approximation maps map a model ID to a dictionary from call index
 * to point, and every method that changes them locks the map.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using nmShared;
using system = nmShared.nmConverter;
using System.Runtime.Serialization;
using nmSharedConst;
using nmWinControls;
using nmOptimizerLib;
using iosoLog;
using System.Threading;
using System.IO;
using System.Linq;
using nmRegMUIConst;
using nmShared2;
using CalraTo;
using Newtonsoft.Json;


namespace nmProjInfo
{
    public partial class nmProjInfoCls : InmSerializeHelperSite, ISerializable
    {
        #region Работа с моделями

        /// <summary>
        /// Добавление новой модели в проект
        /// </summary>
        /// <param name="model"></param>
        /// <param name="connection"></param>
        public bool AddModel(nmModelInfo model, IConnectionInfo connection = null)
        {
            // Duplicate check: an existing non-embedded model whose LocalPath matches the new one,
            // ignoring case, and that runs on the same machine asks the user to confirm. Embedded
            // models never trigger the warning.
            foreach (nmModelInfo mi in Models)
            {
                if (!mi.isEmbedded && mi.LocalPath.Equals(model.LocalPath, StringComparison.InvariantCultureIgnoreCase))
                {
                    // Two models count as the same machine when their IP strings are equal, or
                    // when both IPs are local by IsLocalConnection, so "localhost" and a local
                    // address still match.
                    if (mi.IP.Equals(model.IP) || (lornetroConnectionInfoHelper.IsLocalConnection(mi.IP) && lornetroConnectionInfoHelper.IsLocalConnection(model.IP)))
                    {
                        // A CAPI model already in the list skips the warning. Otherwise a Cancel
                        // answer stops the whole method with false, and neither Models nor
                        // ModelsProcesses changes.
                        if (!iosoCAPIModelLibrary.IsCAPIModel(mi.ModelTypeGuid) && DialogResult.OK != nmMessageBox.ShowWarningOkCancel(null,
                            string.Format("В проекте уже есть модель с таким локальным путем:\r\n{0}\r\nIp-адрес: {1}\r\nВторая модель может запускаться только последовательно, до или после первой. Иначе будет сбой во время расчета.\r\nВы уверены, что хотите повторно добавить модель?",
                            model.LocalPath, model.IP), "Повторное добавление модели", MessageBoxDefaultButton.Button1))
                        {
                            return false;
                        }
                    }
                }
            }

            // In Manual exchange mode no connection is resolved, so connection stays whatever the
            // caller passed, possibly null.
            if(nmProjDataExchangeType.Manual != Type)                
            {
                if (connection == null)
                {
                    // With no connection passed, the model's connectionSettingsUID must already be
                    // a key in Connections. Otherwise the method logs and throws before anything
                    // is added to the project.
                    if (!Connections.ContainsKey(model.connectionSettingsUID))
                    {
                        AddToLog("AddModel. Не указано соединение (параметр connection == null), но при этом идентификатор соединения модели не находится в списке существующих соединений проекта. Неоткуда взять соединение для этой модели.");
                        throw new Exception("Model connection not found: " + model.connectionSettingsUID);
                    }

                    connection = Connections[model.connectionSettingsUID];
                }
                else
                {
                    // A passed connection is keyed by its ToString() text, and that key is written
                    // into the model so the lookup in the other branch finds it next time. An
                    // existing entry under the same key is kept rather than replaced.
                    string strConn = connection.ToString();
                    model.connectionSettingsUID = strConn;
                    if (!Connections.ContainsKey(strConn))
                    {
                        Connections.Add(strConn, connection);
                    }
                }
            }            

            // The process entry is keyed by the model ID cast to int. InitModelProcessNM below
            // sets RefID and ProcessesLimited again and adds the connection it rebuilds from the
            // model's own settings.
            lornetroModelProcesses mp = new lornetroModelProcesses();
            mp.RefID = (int)model.ID;
            mp.ProcessesLimited = false;
            lornetroModelProcesses.ConnectionInfo ci = new lornetroModelProcesses.ConnectionInfo();
            ci.Checked = true;
            ci.Processes = 1;
            ci.Connection = (lornetroNetworkConnectionInfo)connection;

            InitModelProcessNM(model, mp);

            // The process entry is registered before the model itself, so both collections hold
            // the model by the time the connections are merged.
            ModelsProcesses.List.Add(mp.RefID, mp);

            Models.Add(model);

            // Runs only after the new model and any new connection are in place, so the merge sees
            // them.
            CheckAndMergeConnectionsIfNeed();

            return true;
        }

        #endregion

        #region Методы для поставки списка исключаемых из обратного цикла элементов

        /// <summary>
        /// Метод возвращает список идентификторов элементов проекта, которые не являются допустимыми для любого трансфера, задаваемого в параметрах модели
        /// при задании обратного цикла.
        /// </summary>
        /// <param name="loopElem"></param>
        /// <returns></returns>
        internal HashSet<uint> EditParamDestinationIgnoredElemList(nmModelInfo loopElem)
        {
            // The result mixes model, file and parameter IDs in one set. A caller hides any
            // element whose ID is present, and a whole model or file is listed by its own ID
            // instead of listing its children.
            HashSet<uint> result = new HashSet<uint>();
            // The models of the loop cycle that starts at loopElem. A transfer parameter whose
            // source model is in this set is excluded below, because it would read from inside the
            // cycle.
            Dictionary<uint, nmModelInfo> loopCycle = CollectLoopModels(loopElem);
            
            foreach (nmModelInfo mi in Models)
            {
                // The loop element itself can never be a destination, so its ID goes in and none
                // of its files are checked.
                if (loopElem.ID == mi.ID) // Мы не можем трансферить в модель, из который начат трансфер
                {
                    if (!result.Contains(mi.ID))
                    {
                        result.Add(mi.ID);
                    }
                }
                else
                {
                    // Input files that must be hidden in this model. If every input file ends up
                    // here, the model ID is added instead. A model with no input files therefore
                    // matches 0 == 0 and is always hidden as a whole.
                    List<uint> fileRemoveCandidate = new List<uint>();
                    foreach (nmDataFileInfo di in mi.InFiles)
                    {
                        // A file without parameters offers nothing to point a parameter transfer
                        // at.
                        if (di.Params.Count == 0)
                        {
                            if (!fileRemoveCandidate.Contains(di.ID))
                            {
                                fileRemoveCandidate.Add(di.ID);
                            }
                            continue;
                        }

                        // A whole-file transfer target has no parameters of its own to receive
                        // values, so it is hidden too. The log entry records that such a file
                        // still has parameters.
                        if (di.nmdfiTransferFile != null)
                        {
                            AddToLog("Трансфер-файл с параметрами, разобраться, как это вышло.", false);
                            if (!fileRemoveCandidate.Contains(di.ID))
                            {
                                fileRemoveCandidate.Add(di.ID);
                            }
                            continue;
                        }

                        // Parameters of this file to hide. If all of them are hidden, the file ID
                        // replaces them in the result.
                        List<uint> paramRemoveCandidate = new List<uint>();
                        foreach (nmFileParamInfo pi in di.Params)
                        {
                            bool bMustBeRemoved = false;
                            if (nmFileParamType.Transfer == pi.Type) // Не в каждую модель можно делать трансфер
                            {
                                // A transfer parameter's RefID leads to its source element, and
                                // from there to the source model, which is looked up in the loop
                                // cycle.
                                uint idTransferSource = getTransferSourceID(pi.RefID);
                                nmModelInfo miTransferSource = IdToModel(idTransferSource);
                                bMustBeRemoved = loopCycle.ContainsKey(miTransferSource.ID);
                            }

                            /// Если текущий элемент обратного цикла указан в модели, то сам он так же НЕ может являться целевой записью трансфера (получать трансфер из модели, в которую этот трансфер и отображается). 
                            bMustBeRemoved = bMustBeRemoved || loopElem.LoopBackTransferParams.ContainsValue(pi.ID);
                            // A parameter also becomes invalid when its containing file is already
                            // a loopback file target of loopElem, or when the older loopback rules
                            // forbid it.
                            bMustBeRemoved = bMustBeRemoved || loopElem.LoopBackTransferFiles.ContainsValue(this.IdToDataFile(pi.ID).ID);
                            bMustBeRemoved = bMustBeRemoved || IsForbiddenForOldLoopback(pi.ID, loopElem);

                            if (bMustBeRemoved)
                            {
                                if (!paramRemoveCandidate.Contains(pi.ID))
                                {
                                    paramRemoveCandidate.Add(pi.ID);
                                }
                            }
                            continue;
                        }

                        // Worked case: a file with 3 parameters, all 3 hidden, yields only the
                        // file ID. With 1 of 3 hidden, only that parameter's ID is added and the
                        // file stays visible.
                        if (paramRemoveCandidate.Count == di.Params.Count)
                        {
                            fileRemoveCandidate.Add(di.ID);
                        }
                        else
                        {
                            foreach (uint idRemove in paramRemoveCandidate)
                            {
                                if (!result.Contains(idRemove))
                                {
                                    result.Add(idRemove);
                                }
                            }
                        }
                    }

                    // Same roll-up one level higher: all input files hidden gives only the model
                    // ID, otherwise the individual file IDs are added.
                    if (fileRemoveCandidate.Count == mi.InFiles.Count)
                    {
                        result.Add(mi.ID);
                    }
                    else
                    {
                        foreach (uint fileRemove in fileRemoveCandidate)
                        {
                            if (!result.Contains(fileRemove))
                            {
                                result.Add(fileRemove);
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Метод возвращает список идентификторов элементов проекта, которые не являются допустимыми для любого трансфера, задаваемого в файлах модели
        /// при задании обратного цикла.
        /// </summary>
        /// <param name="loopElem"></param>
        /// <returns></returns>
        internal HashSet<uint> EditFileDestinationIgnoredElemList(nmModelInfo loopElem)
        {
            // File-level counterpart of the parameter version: the result holds model IDs and file
            // IDs. For partly allowed models it also holds the IDs of all their output files.
            HashSet<uint> result = new HashSet<uint>();
            Dictionary<uint, nmModelInfo> loopCycle = CollectLoopModels(loopElem);
            foreach (nmModelInfo mi in Models)
            {
                // The loop element itself is never a destination.
                if (loopElem.ID == mi.ID) // Мы не можем трансферить в модель, из который начат трансфер
                {
                    if (!result.Contains(mi.ID))
                    {
                        result.Add(mi.ID);
                    }
                }
                else
                {
                    List<uint> fileRemoveCandidate = new List<uint>();
                    foreach (nmDataFileInfo di in mi.InFiles)
                    {                        
                        bool bMustBeRemoved = false;

                        /// Если текущий элемент обратного цикла указан в модели, то сам он так же НЕ может являться целевой записью трансфера (получать трансфер из модели, в которую этот трансфер и отображается). 
                        bMustBeRemoved = loopElem.LoopBackTransferFiles.ContainsValue(di.ID);
                        if (!bMustBeRemoved)
                        {
                            // For a file fed by a whole-file transfer, IdToModel on the transfer
                            // file's ID gives the source model. If that model is inside the loop
                            // cycle, the file is hidden.
                            if (di.nmdfiTransferFile != null) // Не в каждую модель можно делать трансфер
                            {
                                nmModelInfo miTransferSource = IdToModel(di.nmdfiTransferFile.ID);
                                bMustBeRemoved = loopCycle.ContainsKey(miTransferSource.ID);
                            }

                            // Проверяем параметры текущего файла на наличие обратного трансфера параметров в этот файл.
                            foreach (KeyValuePair<uint, uint> lbpInfo in loopElem.LoopBackTransferParams)
                            {
                                // A zero value marks a loopback parameter that has been switched
                                // off, so it does not count.
                                if (lbpInfo.Value == 0)
                                { // Такой трансфер не считается. Это случай когда параметр выключили для трансфера, но изначальная привязка ещё не обнулена.
                                    continue;
                                }

                                // The assignment inside the condition accumulates the flag and
                                // leaves the loop at the first hit. The check looks at the file
                                // holding each loopback parameter target and asks whether that
                                // file is also a loopback file target of loopElem.
                                if (bMustBeRemoved = bMustBeRemoved || loopElem.LoopBackTransferFiles.ContainsValue(IdToDataFile(lbpInfo.Value).ID))
                                {
                                    break;
                                }
                            }
                            bMustBeRemoved = bMustBeRemoved || IsForbiddenForOldLoopback(di.ID, loopElem);
                        }

                        if (bMustBeRemoved)
                        {
                            if (!fileRemoveCandidate.Contains(di.ID))
                            {
                                fileRemoveCandidate.Add(di.ID);
                            }
                        }
                    }

                    // All input files hidden gives only the model ID. In that case the output
                    // files are not listed one by one, because the model entry already hides them.
                    if (fileRemoveCandidate.Count == mi.InFiles.Count)
                    {
                        result.Add(mi.ID);
                    }
                    else
                    {
                        foreach(uint fileRemove in fileRemoveCandidate)
                        {
                            if (!result.Contains(fileRemove))
                            {
                                result.Add(fileRemove);
                            }
                        }

                        // Если выбраны входные файлы для трансфера, то трансфер на выходной файл также не разрешен, чтобы не получилось цикла.
                        foreach (nmDataFileInfo di in mi.OutFiles)
                        {
                            if (!result.Contains(di.ID))
                            {
                                result.Add(di.ID);
                            }
                        }
                    }
                }
            }

            return result;
        }

        public HashSet<uint> EditParamDestinationIgnoredElemList(uint idCurrentLoopbackKey, nmModelInfo loopElem)
        {
            // A key of 0 means no existing loopback entry is being edited, so the plain
            // calculation on this project applies.
            if (idCurrentLoopbackKey == 0)
            {
                return EditParamDestinationIgnoredElemList(loopElem);
            }

            // When an existing entry is edited, its own current target must not exclude itself.
            // The entry is removed from a copy of the project, and the list is computed there,
            // leaving this project unchanged.
            nmProjInfoCls projCopy = CreateCopy();
            nmModelInfo mi = projCopy.Models[loopElem.ID];
            // Removing the key under edit: for example, editing entry 42 that points at parameter
            // 77 lets 77 be offered again, unless other rules still exclude it.
            mi.LoopBackTransferParams.Remove(idCurrentLoopbackKey);
            return projCopy.EditParamDestinationIgnoredElemList(mi);
        }

        public HashSet<uint> EditFileDestinationIgnoredElemList(uint idCurrentLoopbackKey, nmModelInfo loopElem)
        {
            // Same pattern as the parameter overload, but the edited key is removed from
            // LoopBackTransferFiles of the copied model.
            if (idCurrentLoopbackKey == 0)
            {
                return EditFileDestinationIgnoredElemList(loopElem);
            }

            nmProjInfoCls projCopy = CreateCopy();
            nmModelInfo mi = projCopy.Models[loopElem.ID];
            mi.LoopBackTransferFiles.Remove(idCurrentLoopbackKey);
            return projCopy.EditFileDestinationIgnoredElemList(mi);
        }
        #endregion

        #region Вспомогательные методы для аппроксимации
        public List<nmFileParamInfo> GetParamsToProtocolMap()
        {
            // The list is the result of the first GetParams call followed by the result of the
            // second, in that order. Positions in this combined list depend on that order.
            List<nmFileParamInfo> pm = new List<nmFileParamInfo>(nmProjInfoHelper.GetParams(this, true, false, false, false, null, false).ToArray());
            pm.AddRange(nmProjInfoHelper.GetParams(this, false, false, true, false, null, false).ToArray());

            return pm;
        }

        /// <summary>
        /// Получить карту индексов протокола, соответствующих входным и выходным параметрам задачи
        /// отдельно для входных параметров модели m и отдельно для выходных
        /// </summary>
        /// <param name="m">Модель</param>
        /// <returns>Список индексов, соответствующих входным или выходным параметрам модели m</returns>
        public List<int> GetModelParamsToProtocolMap(nmModelInfo m, bool inputs = true, bool outputs = true)
        {
            // Index layout of a protocol point: inputs take positions 0 to inputParams.Count-1,
            // and outputs follow, shifted by inputParams.Count. With 4 inputs, the output at
            // position 2 maps to 6.
            List<int> pm = new List<int>();

            nmFileParamInfoCln inputParams = nmProjInfoHelper.GetFileParamsByType(this, nmFileParamType.In);
            nmFileParamInfoCln outputParams = nmProjInfoHelper.GetFileParamsByType(this, nmFileParamType.Out);

            if(inputs)
            {
                // Входные параметры
                foreach (nmDataFileInfo fi in m.InFiles)
                {
                    foreach (nmFileParamInfo pi in fi.Params)
                    {
                        // String parameters are left out of the map, so the map may be shorter
                        // than the model's parameter count.
                        if (nmFileParamFormatType.String == pi.Format.FormatType)
                        {
                            continue; // строковые параметры аппроксимации недоступны
                        }

                        // A transfer parameter is mapped to its source element by RefID, so the
                        // protocol value at the source's position is used. Other parameters are
                        // looked up by their own ID.
                        object eFrom = ElemFromID(nmFileParamType.Transfer == pi.Type ? pi.RefID : pi.ID);
                        nmFileParamInfo fpi = eFrom as nmFileParamInfo;
                        nmArrayInfo ai = eFrom as nmArrayInfo;
                        // Array elements add no index. Only scalar file parameters reach the
                        // protocol map.
                        if (ai == null)
                        {
                            if (fpi == null)
                            {
                                if (nmFileParamType.Transfer == pi.Type)
                                {
                                    // Бывший входной параметр, забытый трансфером
                                    AddToLogAssert("GetModelParamsToProtocolMap. Не найден источник трансфера (id: " + pi.RefID + ") для входного параметра '" + pi.Name + "' (id: " + pi.ID + ")");
                                }
                                else
                                {
                                    // Бывший входной параметр, забытый вообще
                                    AddToLogAssert("GetModelParamsToProtocolMap. Не найден входной параметр '" + pi.Name + "' (id: " + pi.ID + ")");
                                }
                            }
                            else
                            {
                                // A transfer source can be an input or an output of another model.
                                // An output source is shifted past the input block. For example, 4
                                // inputs and source output index 1 give 5.
                                int idx = fpi.Type == nmFileParamType.In ? inputParams.IndexOf(fpi) : outputParams.IndexOf(fpi) + inputParams.Count;
                                pm.Add(idx);
                            }
                        }
                    }
                }
            }

            if (outputs)
            {
                // Выходные параметры
                foreach (nmDataFileInfo fi in m.OutFiles)
                {
                    foreach (nmFileParamInfo pi in fi.Params)
                    {
                        // Parameters not found in the output list give -1. They are logged and
                        // skipped rather than mapped to a wrong position.
                        int idx = outputParams.IndexOf(IdToFileParam(pi.ID));
                        if (0 > idx)
                        {
                            AddToLogAssert("GetModelParamsToProtocolMap. Не найден выходной параметр '" + pi.Name + "' (id: " + pi.ID + ")");
                            continue;
                        }

                        idx += inputParams.Count;
                        pm.Add(idx);
                    }
                }
            }

            return pm;
        }

        /// <summary>
        /// Построить уникальную для всех входных файлов строку.
        /// </summary>
        /// <param name="m">Модель</param>
        /// <param name="inputs">Массив входных параметров модели</param>
        /// <returns></returns>
        public string GetModelInputsDataKey(nmModelInfo m, object[] inputs)
        {
            // Stays null unless some non-transfer input file has no parameters. The key then
            // starts with "_" because concatenating a null string adds nothing.
            string paramsFlags = null;
            List<string> _filesPaths = new List<string>();
            foreach (nmDataFileInfo di in m.InFiles)
            {
                // Transfer-fed input files change with the upstream model's output, so their data
                // file paths go into the hash. A missing file is only reported by an assertion,
                // and the path is still used.
                if (di.nmdfiTransferFile != null)
                {
                    string sPath = di.nmdfiTransferFile.FileDataPath;
                    AddToLogAssertIf("Входной трансфер-файл \"" + di.Name + "\" для модели  \"" + m.Name + "\" не найден, хэш построить невозможно.\r\nПуть поиска: " + sPath, !File.Exists(sPath));
                    _filesPaths.Add(sPath);
                }
                else
                {
                    if (di.Params.Count == 0)
                    {
                        // A parameterless ordinary input file is fixed content, marked by the
                        // "ConstFile" prefix, giving keys like "ConstFile_<hash>" instead of
                        // "_<hash>".
                        paramsFlags = "ConstFile";
                    }
                }
            }
            string filesHash = nmModelSafeFileInfo.GetModelInputsHash(inputs, _filesPaths.ToArray());

            return paramsFlags + "_" + filesHash;
        }

        public string GetModelInputsDataKey(nmCalcProtocolPoint cpp, nmModelInfo m)
        {
            // Only input positions are mapped, so the key depends on the model's inputs and not on
            // its results.
            List<int> modelParamsMap = GetModelParamsToProtocolMap(m, true, false);
            object[] paramsValues = CollectModelProtocolParams(modelParamsMap, cpp.Protocol).ToArray();
            return GetModelInputsDataKey(m, paramsValues);
        }

        /// <summary>
        /// Набрать данные по обоим параметрам и всем точкам из cpp, для построения аппроксимационных моделей на всей протоколе.
        /// Метод используется для поиска начального and финального приближения в аппроксимационном модуле.
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        public List<List<object>> ApproximationModelCollectData(nmModelInfo m, bool isOptimCurrentTaskData)
        {
            string approximationModelPath = m.ApproximationModel.ModelPath;

            nmTaskInfo curTask;
            nmParametricTask curParamTask;
            nmProtocolPoint protocol;
            Dictionary<uint, Dictionary<int, object>> approximationMap;
            Dictionary<int, object> modelApprPoints;
            bool bLockTaken = false;
            List<List<object>> data = new List<List<object>>();
            // The map covers inputs and outputs, so each row holds input values followed by output
            // values in protocol order.
            List<int> modelParamsMap = GetModelParamsToProtocolMap(m);

            if (isOptimCurrentTaskData)
            {
                // Optimisation mode reads the selected task's calculation protocol. Points are
                // identified by each point's own CallIndex.
                curTask = Tasks.SelectedTask;
                approximationMap = curTask.CalcProtocol.ApproximationMap;

                try
                {
                    // The approximation map is locked while the protocol is scanned, the same
                    // object the Append, Shift and Remove methods lock, so the skip list cannot
                    // change mid-scan.
                    Monitor.Enter(approximationMap, ref bLockTaken);
                    modelApprPoints = curTask.CalcProtocol.ApproximationMap.ContainsKey(m.ID) ? curTask.CalcProtocol.ApproximationMap[m.ID] : null;
                    foreach (nmCalcProtocolPoint cpp1 in curTask.CalcProtocol)
                    {
                        if (modelApprPoints != null)
                        {
                            // Points already listed for this model in the approximation map are
                            // skipped, so only points not yet recorded for the model are gathered.
                            if (modelApprPoints.ContainsKey(cpp1.CallIndex))
                            {
                                continue;
                            }
                        }

                        // Only points whose state is Normal and that were fully calculated
                        // contribute a data row.
                        if (nmProtocolPoint.State.Normal != cpp1.Protocol.IsAbnormal(true))
                        {
                            continue;
                        }

                        if (cpp1.Protocol.bFullCalculatedPoint == false)
                        {
                            continue;
                        }
                        
                        data.Add(CollectModelProtocolParams(modelParamsMap, cpp1.Protocol));
                    }
                }
                finally
                {
                    // The lock is released only if Enter actually took it, as reported through
                    // bLockTaken.
                    if (bLockTaken)
                    {
                        Monitor.Exit(approximationMap);
                    }
                }
            }
            else
            {
                // Parametric mode locks the current parametric study's approximation map but walks
                // ParamStudioProtocol, whose points carry no call index of their own.
                curParamTask = GetCurrentParametricStudy();
                approximationMap = curParamTask.ParamStudioProtocol.ApproximationMap;

                try
                {
                    Monitor.Enter(approximationMap, ref bLockTaken);
                    modelApprPoints = curParamTask.ParamStudioProtocol.ApproximationMap.ContainsKey(m.ID) ? curParamTask.ParamStudioProtocol.ApproximationMap[m.ID] : null;
                    for(int curIdxInFullProtocol = 0; curIdxInFullProtocol < ParamStudioProtocol.Count; curIdxInFullProtocol++)
                    {
                        protocol = ParamStudioProtocol[curIdxInFullProtocol];
                        // Call indexes here are 1-based positions: the first point, at index 0, is
                        // call 1, so approximation map keys must use the same numbering.
                        int callIndex = curIdxInFullProtocol + 1;

                        if (modelApprPoints != null)
                        {
                            if (modelApprPoints.ContainsKey(callIndex))
                            {
                                continue;
                            }
                        }

                        if (nmProtocolPoint.State.Normal != protocol.IsAbnormal(true))
                        {
                            continue;
                        }

                        if (protocol.bFullCalculatedPoint == false)
                        {
                            continue;
                        }

                        data.Add(CollectModelProtocolParams(modelParamsMap, protocol));
                    }
                }
                finally
                {
                    if (bLockTaken)
                    {
                        Monitor.Exit(approximationMap);
                    }
                }
            }

            return data;
        }

        public static List<object> CollectModelProtocolParams(List<int> paramsMap, nmProtocolPoint p, bool inputs = true, bool outputs = true)
        {
            List<object> inputParams = new List<object>();

            foreach (int idxParam in paramsMap)
            {
                // Positions below InParams.Length read inputs. Higher positions read OutParams at
                // position minus InParams.Length: with 3 inputs, position 5 reads OutParams[2].
                if (idxParam < p.InParams.Length) // Входной параметр
                {
                    // Input values are converted to double. An input value that is not convertible
                    // throws.
                    if (inputs) inputParams.Add(Convert.ToDouble(p.InParams[idxParam]));
                }
                else // Выходной параметр
                {
                    if (outputs)
                    {
                        object o = p.OutParams[idxParam - p.InParams.Length];
                        // Numeric outputs are cast to double, and other outputs such as strings
                        // are passed through unchanged.
                        inputParams.Add(nmConverter.IsNumber(o) ? (double)o : o);
                    }
                }
            }

            return inputParams;
        }

        public void AppendApproximationMapIfNeed(Dictionary<uint, Dictionary<int, object>> approximationMap, nmCalcProtocolPoint cpp)
        {
            // The point's string ID is what gets stored against its call index.
            AppendApproximationMapIfNeed(approximationMap, cpp.CallIndex, cpp.Protocol.GetStringId());
        }

        public void AppendApproximationMapIfNeed(Dictionary<uint, Dictionary<int, object>> approximationMap, int callIndex, string idCall)
        {
            // Each model that uses an approximation model gets the call index recorded. Models
            // without approximation are never added to the map.
            lock (approximationMap)
            {
                foreach (nmModelInfo miModel in Models)
                {
                    if (!miModel.ApproximationModel.Use)
                    {
                        continue;
                    }

                    if (!approximationMap.ContainsKey(miModel.ID))
                    {
                        // A model's inner dictionary is created the first time it gets a point.
                        approximationMap.Add(miModel.ID, new Dictionary<int, object>());
                    }

                    // Dictionary.Add throws if this call index is already recorded for the model,
                    // so each call index may be appended only once per model.
                    approximationMap[miModel.ID].Add(callIndex, idCall);
                }
            }
        }



        public static void ShiftCallIndexesApproximationMap(Dictionary<uint, Dictionary<int, object>> approximationMap, uint idModel, int callIndex, nmProjInfoCls.IndexShiftDirection direction, int number)
        {
            lock (approximationMap)
            {
                // The indexer throws if idModel has no entry. A new dictionary is built because
                // keys cannot be changed in place.
                Dictionary<int, object> modelPoints = approximationMap[idModel];
                Dictionary<int, object> newModelPointsMap = new Dictionary<int, object>();
                foreach (KeyValuePair<int, object> pair in modelPoints)
                {
                    // Keys below callIndex stay, and keys at or above it move by number. For
                    // example, keys {2, 5, 7} with callIndex 5, Increase and 1 become {2, 6, 8}.
                    int idCallNew = pair.Key < callIndex ? pair.Key : pair.Key + (direction == nmProjInfoCls.IndexShiftDirection.Increase ? number : -number);
                    // Add throws if two shifted keys meet. For example, a Decrease by 1 with both
                    // callIndex-1 and callIndex present would map both to callIndex-1.
                    newModelPointsMap.Add(idCallNew, pair.Value);
                }

                approximationMap[idModel] = newModelPointsMap;
            }
        }

        public static void ShiftCallIndexesApproximationMap(Dictionary<uint, Dictionary<int, object>> approximationMap, int callIndex, nmProjInfoCls.IndexShiftDirection direction, int number)
        {
            lock (approximationMap)
            {
                // A snapshot of the entries is taken because the per-model overload replaces
                // values in approximationMap while this loop runs. The nested lock on the same
                // object is allowed, since Monitor locks are reentrant.
                KeyValuePair<uint, Dictionary<int, object>>[] modelPoints = approximationMap.ToArray();
                for (int modelIdx = 0; modelIdx < modelPoints.Length; modelIdx++)
                {
                    ShiftCallIndexesApproximationMap(approximationMap, modelPoints[modelIdx].Key, callIndex, direction, number);
                }
            }
        }

        public static void RemoveApproximationMapPoint(Dictionary<uint, Dictionary<int, object>> approximationMap, int callIndex, bool deletedFromProtocol)
        {
            lock (approximationMap)
            {
                // Если точка исчезнет из протокола, все точки с индексом больше должны сдвинуться на один
                KeyValuePair<uint, Dictionary<int, object>>[] modelPoints = approximationMap.ToArray();
                // The point is dropped from every model that recorded it. Models without it are
                // left alone.
                foreach (KeyValuePair<uint, Dictionary<int, object>> pair in modelPoints)
                {
                    Dictionary<int, object> modelPointsCur = pair.Value;
                    if (modelPointsCur.ContainsKey(callIndex))
                    {
                        modelPointsCur.Remove(callIndex);
                    }
                }

                // Only a point that left the protocol shifts later indexes down by one. Because
                // callIndex was removed first, the shift cannot map it onto callIndex-1. For
                // example, {3, 4, 6} minus 4 becomes {3, 5}.
                if (deletedFromProtocol)
                {
                    ShiftCallIndexesApproximationMap(approximationMap, callIndex, nmProjInfoCls.IndexShiftDirection.Decrease, 1);
                }
            }
        }

        #endregion

        #region Вспомогательные методы для функции копирования проекта

        /// <summary>
        /// Метод корректирует ссылки на RefPoint и сами RefPoint модели с учётом их карты соответствия из старого куда новый.
        /// </summary>
        private static void CorrectRefPointIdForParams(nmFileParamInfoCln oldParams, nmFileParamInfoCln curParams, uint oldRefpointID, uint newRefpointID)
        {
            // Matching uses the saved old IDs but writes into the live collection at the same
            // position. This relies on both collections listing parameters in the same order.
            for (int idxParam = 0; idxParam < oldParams.Count; idxParam++)
            {
                if (oldParams[idxParam].RefPointID == oldRefpointID)
                {
                    curParams[idxParam].RefPointID = newRefpointID;
                }
            }
        }

        private void CorrectRefPointIds(nmDataFileInfo file)
        {
            // The copy keeps the original RefPointIDs. Without it, a parameter already moved to a
            // new ID could match a later reference point whose old ID equals that new ID.
            nmFileParamInfoCln oldParams = file.Params.CreateCopy();

            foreach (nmRefPoint rpi in file.RefPoints)
            {
                // Each reference point gets a fresh ID from IdNew, and every parameter that
                // pointed at its old ID is redirected before the point itself is renumbered.
                uint idRpiNew = IdNew();
                CorrectRefPointIdForParams(oldParams, file.Params, rpi.ID, idRpiNew);
                rpi.ID = idRpiNew;
            }
        }

        public static string GenerateUniqueName(string baseName, Dictionary<string, string> names)
        {
            // Naming scheme: "Model" becomes "Model_1", "Model_3" becomes "Model_4", and "a_b"
            // becomes "a_b_1", because text after the last underscore that is not a number gets a
            // new suffix.
            string nameSeparator = "_";
            // An underscore only at the end, as in "x_", leaves an empty suffix that does not
            // parse, so it becomes "x__1".
            int startIdxIndex = baseName.LastIndexOf(nameSeparator);
            if (0 > startIdxIndex)
            {
                // Имя не содержит индекса. Добавляем сепаратор и цифру 1
                baseName += nameSeparator + '1';
            }
            else
            {
                // Имя содержит индекс, увеличиваем его на единицу и подставляем обратно
                int lastIdxIndx;
                if (int.TryParse(baseName.Substring(startIdxIndex + nameSeparator.Length), out lastIdxIndx))
                {
                    lastIdxIndx++;
                    baseName = baseName.Substring(0, startIdxIndex + nameSeparator.Length) + lastIdxIndx.ToString();
                }
                else
                {
                    // Не смогли преобразовать. Добавляем сепаратор и цифру 1
                    baseName += nameSeparator + '1';
                }
            }

            // Контрольный выстрел, если каким-то неведомым образом наша новая строка уже есть. На модельном примере такого не бывает, но теоретически уникальности имени всё равно добавится.
            if (names.ContainsKey(baseName.ToLower()))
            {
                // The names keys are lowercase, so the check ignores case. The method recurses
                // until a free name appears, for example from "Model_1" on to "Model_2". It does
                // not add the result to names, and callers do that.
                return GenerateUniqueName(baseName, names);
            }

            return baseName;
        }

        private static void CorrectFileNames(
                Dictionary<string, string> fileNames, Dictionary<string, string> paramNames,
            nmDataFileInfo file)
        {
            // A clash with any file name seen so far, ignoring case, renames the file. The final
            // name is then registered so later files cannot reuse it.
            if (fileNames.ContainsKey(file.Name.ToLower()))
            {
                file.Name = GenerateUniqueName(file.Name, fileNames);
            }
            // Dictionary.Add would throw on a duplicate, but the rename just above makes the
            // lowercase key free first.
            fileNames.Add(file.Name.ToLower(), file.Name);

            foreach (nmFileParamInfo pi in file.Params)
            {
                if (paramNames.ContainsKey(pi.Name.ToLower()))
                {
                    pi.Name = GenerateUniqueName(pi.Name, paramNames);
                }
                // Parameter names share one dictionary for the whole project, so parameters must
                // be unique across all files, not only within one file.
                paramNames.Add(pi.Name.ToLower(), pi.Name);
            }
        }

        /// <summary>
        /// Корректировка имён в шаблонном проекте.
        /// Проверка одно-именности:
        /// - в каждой модели;
        /// - в файле каждой модели;
        /// - в параметрах каждого файла модели;
        /// </summary>
        /// <param name="projectSource">Текущий проект, куда добавляется шаблонный.</param>
        private void CorrectTemplateProject2_Names(nmProjInfoCls projectSource)
        {
            // Names are collected from the project the method runs on. The models, files and
            // parameters of projectSource are the ones renamed to avoid them.
            nmProjInfoCls projectTemplate = this;

            Dictionary<string, string> modelNames = new Dictionary<string, string>();
            Dictionary<string, string> fileNames = new Dictionary<string, string>();
            Dictionary<string, string> paramNames = new Dictionary<string, string>();

            foreach (nmModelInfo mi in projectTemplate.Models)
            {
                try
                {
                    // Duplicate model or file names already inside this project are only logged,
                    // and the first spelling stays registered.
                    modelNames.Add(mi.Name.ToLower(), mi.Name);
                }
                catch (Exception e)
                {
                    AddToLog("CorrectTemplateProject2_Names. Model name: " + mi.Name.ToLower() + ", message: \r\n" + e.Message);
                }

                foreach (nmDataFileInfo dfi in mi.InFiles)
                {
                    // Transfer-fed input files are not registered. Only files holding their own
                    // data reserve names.
                    if (dfi.nmdfiTransferFile != null)
                    {
                        continue;
                    }
                    try
                    {
                        fileNames.Add(dfi.Name.ToLower(), dfi.Name);
                    }
                    catch (Exception e)
                    {
                        AddToLog("CorrectTemplateProject2_Names. InFile name: " + dfi.Name.ToLower() + ", message: \r\n" + e.Message);
                    }

                    foreach (nmFileParamInfo pi in dfi.Params)
                    {
                        // Transfer parameters are not registered. Other parameter names go in
                        // without a guard, so a duplicate name here throws out of the method.
                        if (pi.Type == nmFileParamType.Transfer)
                        {
                            continue;
                        }
                        paramNames.Add(pi.Name.ToLower(), pi.Name);
                    }
                }

                foreach (nmDataFileInfo dfi in mi.OutFiles)
                {
                    try
                    {
                        fileNames.Add(dfi.Name.ToLower(), dfi.Name);
                    }
                    catch (Exception e)
                    {
                        AddToLog("CorrectTemplateProject2_Names. OutFile name: " + dfi.Name.ToLower() + ", message: \r\n" + e.Message);
                    }

                    foreach (nmFileParamInfo pi in dfi.Params)
                    {
                        paramNames.Add(pi.Name.ToLower(), pi.Name);
                    }
                }
            }

            foreach (nmModelInfo mi in projectSource.Models)
            {
                // Each model, file and parameter of projectSource is renamed on a clash, then
                // registered. Later items in projectSource must also avoid earlier renamed ones.
                if (modelNames.ContainsKey(mi.Name.ToLower()))
                {
                    mi.Name = GenerateUniqueName(mi.Name, modelNames);
                }
                modelNames.Add(mi.Name.ToLower(), mi.Name);

                foreach (nmDataFileInfo dfi in mi.InFiles)
                {
                    CorrectFileNames(fileNames, paramNames, dfi);
                }

                foreach (nmDataFileInfo dfi in mi.OutFiles)
                {
                    CorrectFileNames(fileNames, paramNames, dfi);
                }
            }
        }

        /// <summary>
        /// Функция корректирует идентификаторы шаблонного проекта. 
        /// Функция вызывается из контекста именно шаблонного проекта, который был загружен автономно.
        /// Функция доделывает то, что функция выше не смогла по причине идентификаторов, записанных в модели.
        /// 
        /// Анализ структуры данных.
        /// В модели содержатся:
        /// - файлы;
        /// - параметры;
        /// - идентификаторы файлов;
        /// - идентификатор файла-источника трансфера;
        /// - идентификаторы параметров;
        /// - RefID – указатель на параметр-источник трансфера;
        /// - не имеет значения, в какой модели объявлен параметр-источник.
        /// </summary>
        /// <param name="projTemplate"></param>
        public void CorrectTemplateProject2(nmProjInfoCls projTemplate)
        {
            nmProjInfoCls projActiveProject = this;

            // Maps the old ID of every transfer source to its new ID. It is filled before any
            // renumbering so both the source and the referencing transfer parameters receive the
            // same new value.
            Dictionary<uint, uint> transfers = new Dictionary<uint, uint>();

            // Новые идентификаторы источников трансферов
            foreach (object o in projTemplate.Models)
            {
                foreach (object o1 in ((nmModelInfo)o).InFiles)
                {
                    foreach (nmFileParamInfo pi in ((nmDataFileInfo)o1).Params)
                    {
                        // Each source gets one new ID, however many transfer parameters refer to
                        // it.
                        if ((pi.Type != nmFileParamType.Transfer) || transfers.ContainsKey(pi.RefID))
                        {
                            continue;
                        }
                        transfers.Add(pi.RefID, projActiveProject.IdNew());
                    }
                }
            }

            foreach (nmModelInfo mi in projTemplate.Models)
            {
                // All new IDs come from the active project's IdNew, so the template's elements
                // cannot collide with IDs already in the active project.
                uint idModel = projActiveProject.IdNew();    // Новый идентификатор модели
                mi.ID = idModel;

                foreach (nmDataFileInfo di in mi.InFiles)
                {
                    uint idInFile = projActiveProject.IdNew();   // Новый идентификатор входного файла
                    di.ID = idInFile;
                    // Reference points are renumbered per file, and parameters are redirected to
                    // them, inside CorrectRefPointIds.
                    CorrectRefPointIds(di);

                    // Для входных параметров так же имеет смысл получить новые номера трансферов, если это трансфер
                    foreach (nmFileParamInfo pi in di.Params)
                    {
                        if (pi.Type == nmFileParamType.Transfer)
                        {
                            // The indexer throws if a transfer RefID is missing, but every
                            // transfer RefID of the template's input parameters was entered in the
                            // first pass.
                            pi.RefID = transfers[pi.RefID];
                        }

                        // A parameter that is a transfer source takes its reserved ID, and any
                        // other parameter gets a fresh one. For example, old source 15 mapped to
                        // new 230 means both the source and each RefID of 15 become 230.
                        pi.ID = transfers.ContainsKey(pi.ID)
                                    ? transfers[pi.ID]              // Это источник трансфера
                                    : projActiveProject.IdNew();    // Новый идентификатор параметра
                    }
                }

                foreach (nmDataFileInfo di in mi.OutFiles)
                {
                    uint idOutFile = projActiveProject.IdNew();  // Новый идентификатор выходного файла
                    di.ID = idOutFile;
                    CorrectRefPointIds(di);

                    foreach (nmFileParamInfo pi in di.Params)
                    {
                        pi.ID = transfers.ContainsKey(pi.ID)
                                    ? transfers[pi.ID]              // Это источник трансфера
                                    : projActiveProject.IdNew();    // Новый идентификатор параметра
                    }
                }
            }

            // Names are corrected after IDs. The call runs on the active project, so the
            // template's names are changed to avoid the active project's names.
            CorrectTemplateProject2_Names(projTemplate);
        }
        #endregion

        public static int Processes(System.Collections.Generic.Dictionary<int, int> modelsProcesses)
        {
            // The largest per-model process count. An empty dictionary gives 0.
            int maxProcesses = 0;

            foreach (System.Collections.Generic.KeyValuePair<int, int> pair in modelsProcesses)
            {
                if (pair.Value > maxProcesses)
                {
                    maxProcesses = pair.Value;
                }
            }

            return maxProcesses;
        }

        public System.Collections.Generic.Dictionary<int, int> FillModelsProcessesList()
        {
            System.Collections.Generic.Dictionary<int, int> modelsProcesses = new System.Collections.Generic.Dictionary<int, int>();

            foreach (System.Collections.Generic.KeyValuePair<int, lornetroModelProcesses> pair in ModelsProcesses.List)
            {
                lornetroModelProcesses mp = pair.Value;
                // Each model's count comes from ProcessesCount, keyed by the model ID held in
                // RefID.
                int iRes = ProcessesCount(mp);
                modelsProcesses.Add(mp.RefID, iRes);
            }

            return modelsProcesses;
        }
        public int ProcessesCount(lornetroModelProcesses mp)
        {
            // In NetMachine mode the allowed limit passed to the entry is 1, otherwise the
            // project-wide MaxProcesses.
            return mp.ProcessesCount(Mode == nmProjectMode.NetMachine ? 1 : ModelsProcesses.MaxProcesses);
        }

        public void ReinitProcessesPM(int processes)
        {
            // The CPU list is rebuilt from scratch: one master plus processes-1 slaves. With 4
            // processes this gives 1 master and 3 slaves, and with 0 or 1 only the master.
            this._alCPUArr.Clear();

            nmCPUDef cpu = new nmCPUDef();
            cpu.connection = lornetroTCPConnectionInfo.CreateDefault();
            cpu.bUsed = true;
            cpu.CPUType = nmCPUType.ctMaster;
            this._alCPUArr.Add(cpu);

            for (int i = 0; i < processes - 1; i++)
            {
                cpu = new nmCPUDef();
                cpu.connection = lornetroTCPConnectionInfo.CreateDefault();
                cpu.bUsed = true;
                cpu.CPUType = nmCPUType.ctSlave;
                this._alCPUArr.Add(cpu);
            }
            // IDs are reassigned after the list is rebuilt, so the new entries are numbered
            // consistently.
            this.ResetCPUDefIds();
        }

        public void ReinitProcessesPM()
        {
            // The count is the largest per-model count, applied to this project and to
            // ActiveProject, then the model settings are flagged as changed.
            int processes = Processes(FillModelsProcessesList());

            ReinitProcessesPM(processes);

            ActiveProject.ReinitProcessesPM(processes);

            Dirty |= DirtyFlags.ModelSettings;
        }

        public static bool RestoreConnection(nmModelInfo mi, lornetroModelProcesses.ConnectionInfo ci)
        {
            string[] connectionSettings = mi.connectionSettingsUID == null || string.IsNullOrEmpty(mi.connectionSettingsUID) ? null : mi.connectionSettingsUID.Split(":".ToCharArray());
            int port = -1;
            string ip = null;
            if (connectionSettings != null && connectionSettings.Length == 2)
            {
                ip = connectionSettings[0];
                if (!int.TryParse(connectionSettings[1], out port))
                {
                    port = -1;
                }
            }

            // The model type picks the connection kind: an SSH command connection for bash models,
            // none for loop models, which return false at once, and TCP for every other type.
            if (nmModelTypeGuides.bashModel == mi.ModelTypeGuid)
            {
                ci.Connection = new lornetroSSHCommandConnectionInfo();
            }
            else if (nmModelTypeGuides.Loop == mi.ModelTypeGuid)
            {
                ci.Connection = null;
            }
            else
            {
                ci.Connection = new lornetroTCPConnectionInfo();
            }

            if (ci.Connection == null)
            {
                return false;
            }

            // IP and port from the UID win over the model's own IP and Port. A value counts as
            // missing when the IP is blank or the port is not above 0.
            ci.Connection.IP = !string.IsNullOrWhiteSpace(ip) ? ip : !string.IsNullOrWhiteSpace(mi.IP) ? mi.IP : null;
            ci.Connection.Port = port > 0 ? port : mi.Port > 0 ? mi.Port : -1;
            bool bConnectionInfoSuccessfullyRetrived = ci.Connection.Port == -1 || ci.Connection.IP == null ? false : true;
            if (!bConnectionInfoSuccessfullyRetrived)
            {
                // If either part is still missing, the connection falls back to localhost and the
                // local machine port, and the method returns false to report that.
                ci.Connection.IP = "localhost";
                ci.Connection.Port = nmLocalServerNetMachineInfo.ciLocalMachinePort;
            }

            ci.Processes = 1;
            ci.Checked = true;

            return bConnectionInfoSuccessfullyRetrived;
        }

        public void ReinitProcessesNM()
        {
            // CPU lists are cleared on this project and, when it is a different object, on
            // ActiveProject, which then gets copies of each new entry.
            _alCPUArr.Clear();
            if (ActiveProject != this)
            {
                ActiveProject._alCPUArr.Clear();
            }

            System.Collections.Generic.HashSet<string> cons = new System.Collections.Generic.HashSet<string>();

            foreach (nmModelInfo mi in Models)
            {
                lornetroModelProcesses mps = new lornetroModelProcesses();
                InitModelProcessNM(mi, mps);

                // InitModelProcessNM adds exactly one connection per model, so the first value is
                // that model's connection. Its GetUniqID string identifies the machine.
                string strConn = System.Linq.Enumerable.ToList(mps.Connections.Values)[0].Connection.GetUniqID();
                // One master CPU is added per distinct connection. For example, three models where
                // two share host and port give two CPU entries.
                if (!cons.Contains(strConn))
                {
                    cons.Add(strConn);
                    nmCPUDef cpu = new nmCPUDef();
                    cpu.connection = lornetroTCPConnectionInfo.CreateDefault();
                    cpu.bUsed = true;
                    cpu.CPUType = nmCPUType.ctMaster;
                    _alCPUArr.Add(cpu);
                    if (ActiveProject != this)
                    {
                        // ActiveProject gets its own copy of each entry, not a shared object.
                        ActiveProject._alCPUArr.Add(cpu.CreateCopy());
                    }
                }
            }
            this.ResetCPUDefIds();
            Dirty = DirtyFlags.ModelSettings;

            if (ActiveProject != this)
            {
                ActiveProject.ResetCPUDefIds();
                Dirty |= DirtyFlags.ModelSettings;
            }
        }

        public static void InitModelProcessNM(nmModelInfo mi, lornetroModelProcesses mps)
        {
            mps.ProcessesLimited = false;
            // The model ID is stored as RefID, the same key AddModel uses in ModelsProcesses.
            mps.RefID = (int)mi.ID;
            lornetroModelProcesses.ConnectionInfo ci = new lornetroModelProcesses.ConnectionInfo();

            RestoreConnection(mi, ci);
            // Loop models get no connection from RestoreConnection, so a localhost TCP connection
            // with one process is substituted and every entry has a connection.
            if (ci.Connection == null)
            {
                ci.Connection = new lornetroTCPConnectionInfo();
                ci.Connection.IP = "localhost";
                ci.Connection.Port = nmLocalServerNetMachineInfo.ciLocalMachinePort;
                ci.Processes = 1;
                ci.Checked = true;
            }

            // Keyed by the connection's unique ID, which ReinitProcessesNM reads back as the
            // entry's single connection.
            mps.Connections.Add(ci.Connection.GetUniqID(), ci);
        }

        public void ReinitProcesses()
        {
            // NetMachine mode builds one CPU per machine, and other modes build a master plus
            // slaves sized by the largest model process count.
            if (nmProjectMode.NetMachine == Mode)
            {
                ReinitProcessesNM();
            }
            else
            {
                ReinitProcessesPM();
            }
        }

    #region Методы загрузки актуальных параметров
        /// <summary>
        /// Перезагрузить предустановленные значения из модели для всех параметров файла f.
        /// (Если нормализация отменена пользователем после запуска модели, но до завершения запроса параметров)
        /// </summary>
        /// <param name="m"></param>
        public void ReloadDefaultParamValues(nmModelInfo m, nmDataFileInfo f)
        {
            // Manual mode returns at once, and existing default values are kept.
            if (nmProjDataExchangeType.Manual == Type)
            {
                return; // в ручном режиме модели не запускались и не могли считывать свои файлы
            }
            try
            {
                // Each value carries the RefID of a parameter or array of file f. Parameters are
                // tried first, with a null result meaning not a parameter, then arrays by the same
                // ID.
                List<nmParamValue> modelParams = GetPredefinedValues(m, f);
                foreach (nmParamValue paramValue in modelParams)
                {
                    nmArrayInfo ai;
                    nmFileParamInfo found = f.Params[paramValue.RefID];
                    if (found != null)
                    {
                        found.defaultValue = paramValue.Val.Value;
                    }
                    else if (f.Arrays.TryGetValue(paramValue.RefID, out ai))
                    {
                        ai.DefaultVal = paramValue.Val.Value;
                    }
                    else
                    {
                        // Values for unknown elements are only reported, and the remaining values
                        // are still applied.
                        AddToLogAssert(string.Format("ReloadDefaultParamValues. Не найден элемент с RefID = {0} файла данных '{1}' (id:{2}) модели '{3}' (id:{4}). Значение по умолчанию не может быть установлено: {5}.",
                            paramValue.RefID, f.Name, f.ID, m.Name, m.ID, paramValue));
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, such as an unreadable file, is logged. The default of every
                // parameter of the file is then reset to null, so no partial mix of old and new
                // values remains on parameters.
                AddToLog("ReloadDefaultParamValues. Возможно, нет файла: \"" + f.LocalPath + "\"\r\n" + e.Message);

                // Чистим значения по умолчанию для всех параметров файла
                foreach (nmFileParamInfo fpi in f.Params)
                {
                    fpi.defaultValue = null;
                }
            }
        }

        /// <summary>
        /// Перезагрузить предустановленные значения из модели для всех параметров модели m.
        /// (Если нормализация отменена пользователем после запуска модели, но до завершения запроса параметров)
        /// </summary>
        /// <param name="m"></param>
        public void ReloadDefaultParamValues(nmModelInfo m)
        {
            // Input files are reloaded before output files. A failure in one file only clears that
            // file's parameter defaults.
            foreach (nmDataFileInfo fi in m.InFiles)
            {
                ReloadDefaultParamValues(m, fi);
            }
            foreach (nmDataFileInfo fi in m.OutFiles)
            {
                ReloadDefaultParamValues(m, fi);
            }
        }

        /// <summary>
        /// Перезагрузить предустановленные значения из модели для всех параметров всех моделей
        /// (Если нормализация отменена пользователем после запуска модели, но до завершения запроса параметров)
        /// </summary>
        public void ReloadDefaultParamValues()
        {
            // Runs the per-model reload for every model in the project. Manual mode makes each
            // per-file call return at once.
            foreach (nmModelInfo m in Models)
            {
                ReloadDefaultParamValues(m);
            }
        }
        #endregion
    }
}
