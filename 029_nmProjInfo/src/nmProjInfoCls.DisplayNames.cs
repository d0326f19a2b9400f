using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using nmShared;
using nmSharedConst;
using nmMUI;
using nmWinControls;
using System.Windows.Forms;

namespace nmProjInfo 
{
// Вся инфа по проекту
    public partial class nmProjInfoCls: nmShared.InmSerializeHelperSite, ISerializable
    {
#if false // repeat of nmProjInfoCls.ElemIndexes.cs
        public string GetSrcTransferModelName(nmDataFileInfo f)
        {
            // A transfer target file is resolved through its RefID, a plain file through its own
            // ID.
            uint uiTargetFileRefIdParam = f.nmdfiTransferFile != null ? f.RefID : f.ID;
            return GetSrcTransferModelName(uiTargetFileRefIdParam);
        }

        public string GetSrcTransferModelName(nmFileParamInfo nmfpi)
        {
            // A transfer parameter is resolved through its RefID, any other parameter through its
            // own ID.
            uint uiTargetFileRefIdParam = (nmFileParamType.Transfer != nmfpi.Type ? nmfpi.ID : nmfpi.RefID);
            return GetSrcTransferModelName(uiTargetFileRefIdParam);
        }
        public string FileGetName(nmDataFileInfo f)
        {
            // A transfer target shows its source file name, or csNotSelected when that name is
            // null.
            return f.nmdfiTransferFile != null ? (f.nmdfiTransferFile.Name ?? nmParamNameConst.csNotSelected) : f.Name;
        }
        public string ParamGetName(nmFileParamInfo nmfpi)
        {
            // A transfer parameter shows its source parameter's name, or csNotSelected when RefID
            // yields no name.
            return nmFileParamType.Transfer != nmfpi.Type ? nmfpi.Name : (IdToFileParamName(nmfpi.RefID) ?? nmParamNameConst.csNotSelected);
        }

        /// <summary>
        /// Records that model nmmi receives values from the base source of each transfer parameter
        /// in the file. Cache shape: base source ID → (target model ID → model name); a model is
        /// recorded once per source.
        /// </summary>
        private void RebuildTransferTargetModelCacheByDataFile(nmModelInfo nmmi, nmDataFileInfo file)
        {
            foreach (var param in file.Params)
            {
                if (param.Type == nmFileParamType.Transfer)
                {
                    // The base source is the end of the transfer chain. A transfer with RefID 0
                    // resolves to itself and is left out of the cache.
                    uint srcId = getTransferBaseSourceID(param);
                    if (srcId == param.ID)
                        continue; // трансфер-источник не найден корректный
                    if (!_transfer_target_model_cache.ContainsKey(srcId))
                    {
                        _transfer_target_model_cache.Add(srcId, new Dictionary<uint, string>());
                    }
                    if (!_transfer_target_model_cache[srcId].ContainsKey(nmmi.ID))
                    {
                        _transfer_target_model_cache[srcId].Add(nmmi.ID, nmmi.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Lists the models receiving values from this parameter as a transfer source. Returns null
        /// when none are cached. Two models A and B give "A, B", because Substring(2) cuts the
        /// leading ", ".
        /// </summary>
        private string GetNameForTransferSource(nmFileParamInfo nmfpi)
        {
            Dictionary<uint, string> d;
            bool bRes = _transfer_target_model_cache.TryGetValue(nmfpi.ID, out d);
            if (!bRes)
                return null;
            if (1 == d.Count)
                return d.Values.First();
            string sNames = "";
            foreach (var modelName in d.Values)
            {
                sNames = (sNames + ", " + modelName);
            }
            return sNames.Substring(2);
        }

        /// <summary>
        /// Clears and refills the cache from the input and output files of every model.
        /// GetNameForTransferSource reads only this cache, so it stays stale until this runs again.
        /// </summary>
        public void RebuildTransferTargetModelsCache() {
            _transfer_target_model_cache.Clear();
            foreach (nmModelInfo nmmi in Models) {
                foreach (nmDataFileInfo file in nmmi.InFiles)
                    RebuildTransferTargetModelCacheByDataFile(nmmi, file);
                foreach (nmDataFileInfo file in nmmi.OutFiles)
                    RebuildTransferTargetModelCacheByDataFile(nmmi, file);
            }
        }


        public string FileGetDisplayName(nmDataFileInfo f) {
            String sRes = f.Name;
            nmDataFileInfo nmdf = f.nmdfiTransferFile;
            String sTransferExt = "";
            // The arrow is '←' when the transfer file refers to an output file and '=' otherwise,
            // followed by GetSrcTransferModelName. With M as that name, "in.dat" shows as "in.dat
            // (←M)".
            if (nmdf != null)
                sTransferExt = (IdToElemType(nmdf.RefID) == nmProjInfoElemType.ModelFileOut ? '←' : '=') + GetSrcTransferModelName(f);
            return sRes + (!String.IsNullOrEmpty(sTransferExt) ? " (" + sTransferExt + ")" : "");
        }
#endif

        /// <summary>
        /// отображение параметра файла в списках: обычный параметр или трансфер-приёмник
        /// трансфер-источник - постарому отображается
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public string ElemGetDisplayName(Object elem, bool bIsTransferSource = false)
        {
            nmFileParamInfo nmfpi = elem as nmFileParamInfo;
            nmArrayInfo nmai = elem as nmArrayInfo;
            nmSyntheticTaskParamInfo nmstpi = elem as nmSyntheticTaskParamInfo;

            // Only file parameters, arrays and synthetic task parameters are accepted; anything
            // else is logged and shown as "ERROR!".
            if ((nmfpi == null)&&(nmai== null) && (nmstpi== null))
            {
                AddToLogAssert(String.Format("ElemGetDisplayName. Объект не удалось привести к ожидаемому типу, elem: '{0}'", elem));
                return "ERROR!";
            }

            // A file parameter takes precedence, then a synthetic parameter, then the array's
            // DisplayName.
            string sRes = nmfpi!=null?ParamGetName(nmfpi):nmstpi!=null?nmstpi.Name:nmai.DisplayName;

            if ((nmfpi!=null)&&(nmfpi != null) && (nmfpi.Type == nmFileParamType.Transfer))
            {
                // сначала попробовать показать последний трансфер в цепочке имя параметра←имя файла...
                return nmfpi.Name + '←' + getTransferBaseSourceName(nmfpi) + " (" + GetSrcTransferModelName(nmfpi) + ")";
            }
            // A transfer source gets the suffix " (→...)".
            String sTransferExt = (bIsTransferSource ? '→' + "..." : null);
            return sRes + (!string.IsNullOrEmpty(sTransferExt) ? " (" + sTransferExt + ")" : "");
        }
      
// Получить строковое представление параметра модели, шаг расчета, протокола
// Если параметра с таким ID нет в проекте, бросает exception
        public string ElemGetDisplayName(uint id, bool errorIsNotFound = true)
        {
            // With errorIsNotFound false a missing ID gives null instead of throwing;
            // bIsTransferSource is not passed on.
            object elem = ElemFromID(id);
            if (elem == null)
            {
                if (!errorIsNotFound)
                    return null;
                string s = ("Element not found by id = " + id);
                AddToLogAssert("ElemGetDisplayName. "+s);
                throw (new Exception(s));
            }
            return ElemGetDisplayName(elem);
        }
        public string ArrayGetDisplayName(uint idArray, bool errorIsNotFound=true)
        {
            // Returns Name, not DisplayName; an ID of a non-array element counts as not found.
            object elem = ElemFromID(idArray);
            if ((null == elem) || !(elem is nmArrayInfo)){
                if (!errorIsNotFound)
                    return null;
                throw (new Exception("Array not found by id = " + idArray));
            }
            return ((nmArrayInfo)elem).Name;
        }

#if false // repeat of nmProjInfoCls.ElemIndexes.cs
        /// <summary>
        /// Only output files are searched.
        /// </summary>
        public static bool TransferSourceFileExistsInModels(uint ID, nmModelInfoCln models)
        {
            foreach (nmModelInfo nmmi in models)
                foreach (nmDataFileInfo file in nmmi.OutFiles)
                    if (file.ID == ID)
                        return true;
            return false;
        }
        public static nmFileParamInfo TransferRefIdFindInModels(uint uiID, nmModelInfoCln clnModels, bool bIn, bool bOut)
        {
            // Both flags false returns null at once. Within each model, input files are searched
            // before output files, and the first match wins.
            if (!bIn && !bOut) return null;
            foreach (nmModelInfo nmmi in clnModels)
            {
                if (bIn)
                    foreach (nmDataFileInfo file in nmmi.InFiles)
                        foreach (nmFileParamInfo param in file.Params)
                            if (uiID == param.ID)
                                return param;
                if (bOut)
                    foreach (nmDataFileInfo file in nmmi.OutFiles)
                        foreach (nmFileParamInfo param in file.Params)
                            if (uiID == param.ID)
                                return param;
            }
            return null;
        }
#endif
        public static nmArrayInfo TransferRefArrayIdFindInModels(uint uiID, nmModelInfoCln clnModels)
        {
            // Only arrays of output files are searched.
            foreach (nmModelInfo nmmi in clnModels)
                foreach (nmDataFileInfo file in nmmi.OutFiles)
                {
                    nmArrayInfo nmai;
                    if (file.Arrays.TryGetValue(uiID, out nmai))
                        return nmai;
                }
            return null;
        }
#if false // repeat of nmProjInfoCls.ElemIndexes.cs
        public static bool TransferRefIdExistsInModels(uint uiID, nmModelInfoCln clnModels, bool bIn, bool bOut)
        {
            return (TransferRefIdFindInModels(uiID, clnModels, bIn, bOut) != null);
        }
        /// <summary>
        /// Returns the models that can load after those already in clnModelsPre. An empty or null
        /// collection asks for the first level. A model in clnModelsPre is never returned again. At
        /// later levels a model is returned only if it has at least one transfer and every transfer
        /// source is already loaded. A null project gives null.
        /// </summary>
        public static nmModelInfoCln NextModelLevelCln(nmProjInfoCls nmpiProj, nmModelInfoCln clnModelsPre)
        {
            /////////////////////////////////////////////////////////////////////////////////
            // ищем модели с разрешенными трансферами, для которых колекция clnModelsPre содержит все их модели-источники
            // Критерии разрешения трансферов:
            // Трансфер файла разрешен, если: файл-источник-трансфера содержится в колекции clnModelsPre
            // Трансфер параметра разрешен, если трансфер-источник-параметра содержится в файле-источнике-трансфера или являeтся параметром файла входного
            if (null == nmpiProj)
                return null;

            nmModelInfoCln res = new nmModelInfoCln();

            // Модели разрешены целиком
            if (null == clnModelsPre) clnModelsPre = new nmModelInfoCln();
            // First level: a model is taken unless an input file is transferred from an output
            // file, or a transfer parameter resolves to an array or a non-input parameter. This
            // covers transfer parameters in the file itself and in its transfer source file. A
            // model with no input files is always taken.
            if (0 == clnModelsPre.Count)
            {
                foreach (nmModelInfo nmmi in nmpiProj.Models)
                {
                    bool bAccepted = true;
                    // перебираем входные файлы...
                    foreach (nmDataFileInfo f in nmmi.InFiles)
                    {
                        if (null != f.nmdfiTransferFile)
                        {
                            // если трансфер файла из выходного не загружается, то модель не загрузится
                            if (nmProjInfoElemType.ModelFileOut == nmpiProj.IdToElemType(f.nmdfiTransferFile.ID))
                            {
                                bAccepted = false;
                                break;
                            }
                            // также не берем модель при трансфере параметра от параметра или массива
                            foreach (nmFileParamInfo p in f.nmdfiTransferFile.Params)
                            {
                                if (nmFileParamType.Transfer == p.Type)
                                {
                                    object obj = nmpiProj.getTransferSource(p.RefID);
                                    if ((obj is nmArrayInfo) || ((obj is nmFileParamInfo) && (nmFileParamType.In != (obj as nmFileParamInfo).Type)))
                                    {
                                        bAccepted = false;
                                        // Leaves only the parameter loop; the bAccepted check
                                        // after the next loop ends the file loop too.
                                        break;
                                    }

                                }
                            }
                        }
                        foreach (nmFileParamInfo p in f.Params)
                        {
                            if (nmFileParamType.Transfer == p.Type)
                            {
                                // также не берем модель при трансфере параметра от параметра или массива
                                object obj = nmpiProj.getTransferSource(p.RefID);
                                if ((obj is nmArrayInfo) || ((obj is nmFileParamInfo) && (nmFileParamType.In != (obj as nmFileParamInfo).Type)))
                                {
                                    bAccepted = false;
                                    break;
                                }
                            }
                        }
                        if (!bAccepted)
                            break;
                    }
                    if (bAccepted)
                        res.Add(nmmi);
                }
            }
            else
            {
                // Анализ для цепочки трансферов

                // Записываем модели, не включенные в clnModelsPre в хэштэбл
                Dictionary<uint, nmModelInfo> htNotYetAccepted = new Dictionary<uint, nmModelInfo>();

                // Model IDs must be unique, since Dictionary.Add throws ArgumentException on a
                // repeated key.
                foreach (nmModelInfo nmmi in nmpiProj.Models)
                    if (-1 == clnModelsPre.IndexOf(nmmi))
                        htNotYetAccepted.Add(nmmi.ID, nmmi);

                foreach (var nmmiPair in htNotYetAccepted)
                {
                    nmModelInfo nmmi = nmmiPair.Value;
                    // Despite its name, bAccept set to true postpones the model to a later level:
                    // every path that sets it skips the model via continue.
                    bool bAccept = false;

                    // Циклическая модель привлекает модели, которые в нее входят
                    if (nmmi.isLoop)
                    {
                        // A loop model waits while any of its inner models is still pending, so it
                        // is never returned in the same level as them.
                        foreach (uint idModelLoop in nmmi.LoopModels)
                            if (htNotYetAccepted.ContainsKey(idModelLoop))
                            {
                                bAccept = true;
                                break;
                            }
                        if (bAccept)
                            continue;
                    }
                    // Внутри цикла ничего проверять не нужно - иначе разных моделей в цикле не загрузить

                    bool bInsideLoop = false;
                    // Inner models of a pending loop skip the loop-source check below, or models
                    // of the same loop would block each other. They still go through the transfer
                    // checks.
                    foreach (var mp in htNotYetAccepted)// loop model of current model
                        if (mp.Value.isLoop && mp.Value.LoopModels.Contains(nmmi.ID))
                        {
                            bInsideLoop = true;
                            break;
                        }

                    // Только следующая модель входит в цепочку тогда же когда внутренняя модель может обратиться к
                    // уже сформированной цепочке
                    if (!bInsideLoop && !nmmi.isLoop)
                        foreach (var mp in htNotYetAccepted)
                            if (mp.Value.isLoop)
                            {
                                // Цикл, для внутренней модели которого идет проверка
                                nmModelInfo nmmLoop = mp.Value;
                                foreach (nmDataFileInfo f in nmmi.InFiles)
                                    if (f.nmdfiTransferFile != null)
                                    {
                                        // The owner model of the transfer source file is compared
                                        // by ID with the loop's inner models.
                                        if (nmmLoop.LoopModels.Contains(nmpiProj.IdToModel(f.nmdfiTransferFile.ID).ID))
                                        {
                                            bAccept = true;
                                            break;
                                        }
                                        continue;
                                    }
                                    else
                                    {
                                        foreach (nmFileParamInfo p in f.Params)
                                            if (p.Type == nmFileParamType.Transfer)
                                            {
                                                if (nmmLoop.LoopModels.Contains(nmpiProj.IdToModel(p.RefID).ID))
                                                {
                                                    bAccept = true;
                                                    break;
                                                }
                                                continue;
                                            }
                                        if (bAccept)
                                            break;
                                    }
                                if (bAccept)
                                    break;
                            }

                    if (bAccept)
                        continue;

                    // нетрансферные параметры - можно не проверять
                    bool bIsTransferExists = false;
                    // Despite its name, bAcceptOverTransfer set to true rejects the model at this
                    // level and stops both loops.
                    bool bAcceptOverTransfer = false;
                    for (int i = 0; !bAcceptOverTransfer && (i < nmmi.InFiles.Count); i++)
                    {
                        nmDataFileInfo f = nmmi.InFiles[i];
                        if (null != f.nmdfiTransferFile)
                        {
                            bIsTransferExists = true;
                            //Можно отменить загрузку модели из-за проблемы трансфера файла-приемника:
                            // 1.трасфер из выходного файла, тогда файл должен быть в родительской модели
                            if (nmProjInfoElemType.ModelFileOut == nmpiProj.IdToElemType(f.nmdfiTransferFile.ID))
                                bAcceptOverTransfer = !TransferSourceFileExistsInModels(f.nmdfiTransferFile.ID, clnModelsPre);
                            // 2.или если из входного, тогда проверяем трансфер параметра файла-приемника
                            else
                                for (int j = 0; !bAcceptOverTransfer && (j < f.nmdfiTransferFile.Params.Count); j++)
                                {
                                    nmFileParamInfo p = f.nmdfiTransferFile.Params[j];
                                    if (nmFileParamType.Transfer == p.Type)
                                    {
                                        bIsTransferExists = true;
                                        object obj = nmpiProj.getTransferSource(p.RefID);
                                        // при любом трансфере есть источник, иначе некорректный протокол
                                        if (obj is nmFileParamInfo)
                                        {
                                            nmFileParamInfo srcParam = obj as nmFileParamInfo;
                                            if (nmFileParamType.In != srcParam.Type) // обычных параметров не проверяем, файлы у них грузятся из протокола
                                            {
                                                // The source is searched among input files when it
                                                // is not an output parameter, and among output files
                                                // when it is, in loaded models only.
                                                if (!TransferRefIdExistsInModels(srcParam.ID, clnModelsPre, nmFileParamType.Out != srcParam.Type, nmFileParamType.Out == srcParam.Type))     // если не обнаружен/выполнен, то модель не загружается
                                                {
                                                    bAcceptOverTransfer = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                        }
                        for (int j = 0; !bAcceptOverTransfer && (j < f.Params.Count); j++)
                        {
                            nmFileParamInfo p = nmmi.InFiles[i].Params[j];
                            if (nmFileParamType.Transfer == p.Type)
                            {

                                bIsTransferExists = true;
                                object obj = nmpiProj.getTransferSource(p.RefID);
                                // Input-parameter sources pass unchecked; any other file-parameter
                                // source must already exist in a loaded model.
                                if ((obj is nmFileParamInfo) && (nmFileParamType.In != (obj as nmFileParamInfo).Type))
                                {
                                    nmFileParamInfo srcParam = obj as nmFileParamInfo;
                                    if (TransferRefIdExistsInModels(srcParam.ID, clnModelsPre, nmFileParamType.Out != srcParam.Type, nmFileParamType.Out == srcParam.Type))
                                        continue; // условие выполнилось - трансфер разрешен

                                    bAcceptOverTransfer = true;
                                }
                                // An array source must sit in an output file of a loaded model.
                                if (obj is nmArrayInfo)
                                {
                                    nmArrayInfo srcArray = obj as nmArrayInfo;
                                    if (null == TransferRefArrayIdFindInModels(srcArray.ID, clnModelsPre))
                                    {
                                        bAcceptOverTransfer = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (bIsTransferExists && !bAcceptOverTransfer)
                        res.Add(nmmi);
                }
            }
            // Reorders the result with Move to position 0: first models that belong to some loop,
            // then loop models, so loop models end up first.
            for (int i = 0; i < res.Count; i++)
                foreach (nmModelInfo m in nmpiProj.Models)
                    if ((m.isLoop) && (m.LoopModels.Contains(res[i].ID)))
                        res.Move(res[i], 0);
            for (int i = 0; i < res.Count; i++)
                if (res[i].isLoop)
                    res.Move(res[i], 0);
            return res;
        }
        public object getTransferSource(uint refId)
        {
            // An unknown ID is logged as an assertion and gives null, which callers must handle.
            object e = ElemFromID(refId);
            // Не проверяю ExistsOwner - корректность меняющейся в классах-владельцах информации не гарантируется моментом считывания протокола
            AddToLogAssertIf("getTransferSource. Какой-то сбой в ID элементов в проекте. Не найден nmFileParamInf с refId = " + refId, e == null);
            return e;
        }
#endif
        public uint getTransferSourceID(uint refId)
        {
            object obj = getTransferSource(refId);
            // 0 means unresolved, or an element that is neither a file parameter nor an array.
            return (obj == null) ? 0 : ((obj is nmFileParamInfo) ? (obj as nmFileParamInfo).ID : ((obj is nmArrayInfo) ? (obj as nmArrayInfo).ID : 0));
        }

#if false // repeat of nmProjInfoCls.ElemIndexes.cs
        /// <summary>
        /// Follows RefID links until it reaches a non-transfer parameter or an array. A
        /// non-transfer parameter, or a transfer with RefID 0, returns itself. A broken link
        /// returns null. The loop has no step limit, so RefID chains must not form a cycle.
        /// </summary>
        public object getTransferBaseSource(nmFileParamInfo p)
        {
            if (p.Type != nmFileParamType.Transfer)
                return p;
            uint refId = p.RefID;
            if (0 == refId)
                return p;

            object obj;
            for (;;)
            {
                obj = getTransferSource(refId);
                if(null==obj)
                    return null;
                if ((obj is nmFileParamInfo) && ((obj as nmFileParamInfo).Type == nmFileParamType.Transfer))
                    refId = ((nmFileParamInfo)obj).RefID;
                else
                    break;
            }
            return obj;
        }
#endif
        public uint getTransferBaseSourceID(nmFileParamInfo p)
        {
            object obj = getTransferBaseSource(p);
            // 0 means the chain is broken or ends in an element that is neither a file parameter
            // nor an array.
            return (null == obj) ? 0 : ((obj is nmFileParamInfo) ? (obj as nmFileParamInfo).ID : ((obj is nmArrayInfo) ? (obj as nmArrayInfo).ID : 0));
        }
        public string getTransferBaseSourceName(nmFileParamInfo p)
        {
            object obj = getTransferBaseSource(p);
            return (null == obj) ? null : ((obj is nmFileParamInfo) ? (obj as nmFileParamInfo).Name : ((obj is nmArrayInfo) ? (obj as nmArrayInfo).Name : null));
        }

#if false // repeat of nmProjInfoCls.ElemIndexes.cs
        /// <summary>
        /// Rebuilds CalcProtocol from three sources: its own points with TaskRefID 0, the full
        /// calculated points of every parametric task, and every task's own CalcProtocol. Points
        /// with a nonzero TaskRefID are dropped first, so parametric points are not doubled when
        /// this runs again.
        /// </summary>
        public void SynchronizeProtocol()
        {
            // Добавляем к глобальному прототоколу рассчитанные результаты отдельно для 1.обычной и 2.параметрик-задачи
            // 1. к текущему протоколу обычного метода добавляем рассчитанные точки с закрытой из методов подсчета ошибок
            // 2. добавляем полные уже просчитанные точки всех параметрик-задач
            nmCalcProtocolPointCln cln = new nmCalcProtocolPointCln();
            {
                int backCount = CalcProtocol.Count;
                for (int i = 0; i < backCount; i++)
                {
                    nmCalcProtocolPoint cpp = CalcProtocol[i];
                    if (cpp.TaskRefID == 0)
                        cln.Add(cpp);
                }
            }
            CalcProtocol = null; //GC_Collect, что ниже не испортиться  - все равно перезапишется

            foreach (nmParametricTask task in ParamStudioTasks)
            {
                // CallIndex counts only the points taken, per task. If only the 1st and 3rd points
                // are full, they get CallIndex 1 and 2.
                int iCallIndex = 0;
                foreach (nmProtocolPoint proto in task.ParamStudioProtocol)
                {
                    if (proto.bFullCalculatedPoint || (proto.IsFullCalculatedPointUpdate()))
                    {
                        nmCalcProtocolPoint cpp = new nmCalcProtocolPoint();
                        cpp.Protocol = proto;
                        cpp.TaskRefID = task.ID;
                        cpp.IterationIndex = 1;
                        cpp.CallIndex = ++iCallIndex;
                        cln.Add(cpp);
                    }
                }
            }

            foreach (nmTaskInfo t in Tasks)
                cln.AddRange(t.CalcProtocol);
            // Выставляем допустимость использования всех точек - для будущего использовния в нераскэшированном варианте
            // каждая точка представляется описываемой состоянием моделей расчета, а не моментом времени  
            foreach (nmCalcProtocolPoint p in cln)
                p.Protocol.bFullCalculatedPoint = true;
            CalcProtocol = cln;
        }
        [NonSerialized]
        private readonly HashSet<uint> _transferLinksInProgress = new HashSet<uint>();
        /// <summary>
        /// Рекурсивный поиск до всех файлов, являюшихся в том числе и результатом трансфера
        /// </summary>
        /// <param name="nmi"></param>
        /// <returns></returns>
        public nmModelInfoCln GetModelListWithTransferLinks(nmModelInfo nmi)
        {
            nmModelInfoCln res = new nmModelInfoCln();
            if (!_transferLinksInProgress.Add(nmi.ID))
                return res;
            try
            {
                foreach (nmDataFileInfo file in nmi.InFiles)
                {
                    // файл трансфера или параметры трансфера
                    if (null != file.nmdfiTransferFile)
                    {
                        nmModelInfo model = DataFileInfoToModelInfo(file.nmdfiTransferFile);
                        if (-1 == res.IndexOf(model))
                        {
                            res.Add(model);
                            // No recursion into nmi itself when a model transfers from its own
                            // files.
                            if (model.ID != nmi.ID)
                            {
                                nmModelInfoCln tmp = GetModelListWithTransferLinks(model);
                                if (tmp.Count > 0)
                                    res.AddRange(tmp);
                            }
                        }
                        continue;
                    }
                    foreach (nmFileParamInfo p in file.Params)
                    {
                        if (nmFileParamType.Transfer == p.Type)
                        {
                            nmModelInfo model = null;
                            nmDataFileInfo ownerFile = null;
                            // The source owner is looked up as a file parameter first, then as an
                            // array; the lookup that succeeds supplies model.
                            if (null == IdToFileParam(p.RefID, out model, out ownerFile) && null == IdToArray(p.RefID, out model, out ownerFile))
                                AddToLogAssert(String.Format("GetModelListWithTransferLinks. У параметра {0} по refID = {1} не удалось установить трансфер-приемник.", p, p.RefID));
                            else
                                if (-1 == res.IndexOf(model))
                            {
                                res.Add(model);
                                if (model.ID != nmi.ID)
                                {
                                    nmModelInfoCln tmp = GetModelListWithTransferLinks(model);
                                    if (tmp.Count > 0)
                                        res.AddRange(tmp);
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception e)
            {
                AddToLog("GetModelListWithTransferLinks", e, true);
            }
            finally
            {
                _transferLinksInProgress.Remove(nmi.ID);
            }
            return res;
        }
#endif
        /// <summary>
        /// Array names must be non-blank and unique, ignoring case, among arrays of all output
        /// files. The array itself is skipped by ID, so keeping its name passes.
        /// </summary>
        public bool CheckNewArrayName(nmArrayInfo arrayInfo)
        {
            if (string.IsNullOrWhiteSpace(arrayInfo.Name))
                return false;
            var filesCln = from nmModelInfo m in Models from nmDataFileInfo f in m.OutFiles select f;
            foreach (var f in filesCln)
                foreach (var a in f.Arrays)
                    if (arrayInfo.ID != a.Value.ID && arrayInfo.Name.Equals(a.Value.Name, StringComparison.InvariantCultureIgnoreCase))
                        return false;
            return true;
        }
#if false // repeat of nmProjInfoCls.ElemIndexes.cs, nmProjInfoCls.TaskParams.cs
        // Используется для проверки при задании имен новых создаваемых выходных параметров
        protected static bool CheckNewParamName(nmDataFileInfoCln clnFiles, string sNameNew, nmFileParamType nmfptType, uint uiID)
        {
            // Новый трансфер-параметр может иметь сколь угодно повторяющихся имен!
            if (nmFileParamType.Transfer == nmfptType)
                return true;

            string sNameNewUpper = sNameNew.ToUpper();
            foreach (nmDataFileInfo f in clnFiles)
                foreach (nmFileParamInfo fp in f.Params)
                    if (uiID != fp.ID && nmFileParamType.Transfer != fp.Type && fp.Name != null && sNameNewUpper.Equals(fp.Name.ToUpper()))
                        return false;
            return true;
        }
        // Проверка имени нового параметра по всем файлам моделей и синтетическим параметрам задач
        public CheckNewParamNameResult CheckNewParamName(string sNameNew, nmFileParamType nmfptType, uint uiID)
        {
            if (nmFileParamType.Transfer == nmfptType)
                return CheckNewParamNameResult.NotExists;
            // An empty name gives Error, which the Control overload reports only to the log.
            if (string.IsNullOrEmpty(sNameNew))
                return CheckNewParamNameResult.Error;

            foreach (nmModelInfo nmmi in Models)
            {
                if (!CheckNewParamName(nmmi.InFiles, sNameNew, nmfptType, uiID))
                    return CheckNewParamNameResult.InParam;
                if (!CheckNewParamName(nmmi.OutFiles, sNameNew, nmfptType, uiID))
                    return CheckNewParamNameResult.OutParam;
                foreach (nmTaskInfo t in Tasks)
                    foreach (nmSyntheticTaskParamInfo synp in t.SyntheticParams)
                        if (synp.Name.ToUpper().Equals(sNameNew.ToUpper()))
                            return CheckNewParamNameResult.SynParam;
            }
            return CheckNewParamNameResult.NotExists;
        }

        public bool CheckNewParamName(Control wndOwner, nmFileParamInfo nmfpi)
        {
            return CheckNewParamName(wndOwner, nmfpi.Name, nmfpi.Type, nmfpi.ID);
        }
        /// <summary>
        /// Returns true only for NotExists. A clash shows a message box; Error or any other result
        /// is only logged and returns false.
        /// </summary>
        public bool CheckNewParamName(Control wndOwner, string sNameNew, nmFileParamType nmfptType, uint uiID)
        {
            bool bRes = false;
            CheckNewParamNameResult checkNameRes = CheckNewParamName(sNameNew, nmfptType, uiID);
            switch (checkNameRes)
            {
                case CheckNewParamNameResult.InParam:
                case CheckNewParamNameResult.OutParam:
                    nmMessageBox.Show(wndOwner, nmMUI.nmMUISupport.dlgOutParamNewNameAlreadyPresentErrorText,
                        nmMUI.nmMUISupport.dlgOutParamNewNameAlreadyPresentErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case CheckNewParamNameResult.SynParam:
                    nmMessageBox.Show(wndOwner, nmMUI.nmMUISupport.NotUniqueNewParamNameBecauseSyntheticExists,
                        nmMUI.nmMUISupport.dlgOutParamNewNameAlreadyPresentErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case CheckNewParamNameResult.NotExists:
                    bRes = true;
                    break;
                default:
                    AddToLog("Сюда не должны приходить с другим типом", false, null);
                    break;
            }

            return bRes;
        }

        /// <summary>
        /// Always appends a number starting at 1, even when the bare base name is free. Used names
        /// are trimmed and compared ignoring case: base "p" with used "p1" and " P2 " gives "p3".
        /// </summary>
        public string NameNew(string sBaseName, List<string> usedNames) {
            int iIndex = 1;
            // Входные параметры - файла и задачи - имеют свои пространства имен,
            // но оставлять их независимыми невозможно, поскольку если, например, входной параметр 
            // использован в нескольких задачах расчета, с ним не получится обойти все задачи пересоздавая
            // переменные нужного имени во всех синтетических коллекциях задачи - попадется 
            // риск досоздания второго параметра того же имени потому что проверялся только текущий список
            // В итоге сделанно всем  в одном неймспейсе и если встречен дубль, то создавать новое
            // имя вместо чистого (base)_inst, (base)_out, ...,  с добавочным числовым постфиксом N:(base)_inst_N : 
            while (true) {
                string sCompare = sBaseName + iIndex;
                bool bUsed = false;
                for (int i = 0; i < usedNames.Count; i++) {
                    if (usedNames[i].Trim().ToLower() == sCompare.ToLower()) {
                        bUsed = true;
                        break;
                    }
                }
                if (!bUsed)
                    return sCompare;
                iIndex++;
            }
        }
        /// <summary>
        /// Tries "base(1)", "base(2)", and so on until the name is free across all model files and
        /// synthetic task parameters. A transfer type with an empty base returns it unchanged. A
        /// non-empty transfer base always passes the check, giving "base(1)".
        /// </summary>
        public string ParamNameNew(nmFileParamType enmParamType, string sBaseName)
        {
            if (enmParamType == nmFileParamType.Transfer && string.IsNullOrEmpty(sBaseName))
                return sBaseName;
            int iDupOrderNum = 1;
            string sName;

            while (true)
            {
                sName = sBaseName + "(" + iDupOrderNum + ")";
                var res = CheckNewParamName(sName, enmParamType, 0);
                if (CheckNewParamNameResult.NotExists == res || CheckNewParamNameResult.Error == res)
                    return sName;

                iDupOrderNum++;
            }
        }
        /// <summary>
        /// Получить шаблон имени создаваемого нового параметра заданного типа.
        /// Если задано базовое имя, возвращается оно без изменений.
        /// </summary>
        /// <param name="enmParamType">Тип параметра для которого получается имя - влияет на формат получаемого имени</param>
        /// <param name="enmFormatType">Формат значения параметра</param>
        /// <param name="sBaseName">Базовое имя; если не пустое, возвращается как есть</param>
        /// <returns>Сгенерированное имя для выбранного типа  параметра</returns>
        public string ParamNameTemplate(nmFileParamType enmParamType, nmFileParamFormatType enmFormatType, string sBaseName = "")
        {
            // Only the exact empty string selects a template; null is returned as null.
            if (sBaseName != "")
                return sBaseName;
            string sRes;

            switch (enmParamType)
            {
                case nmFileParamType.In:
                    if (enmFormatType == nmFileParamFormatType.String)
                        sRes = nmMUISupport.nmProjSettingsAutocsDefaultParamName_Text;
                    else
                        sRes = nmMUISupport.nmProjSettingsAutocsDefaultParamName_In;
                    break;
                case nmFileParamType.Out:
                    sRes = nmMUISupport.nmProjSettingsAutocsDefaultParamName_Out;
                    break;
                // Transfer parameters get an empty template, which ParamNameNew returns unchanged.
                case nmFileParamType.Transfer:
                    sRes = "";
                    break;
                default:
                    sRes = nmMUISupport.nmProjSettingsAutocsDefaultParamName;
                    break;
            }
            return sRes;
        }

        public string ParamNameNew(nmFileParamType enmParamType, nmFileParamFormatType enmFormatType, string sBaseName = "")
        {
            string sT = ParamNameTemplate(enmParamType, enmFormatType, sBaseName);
            return ParamNameNew(enmParamType, sT);
        }

        /// <summary>
        /// Обычная задача для прототипа либо параметрик-задача, для которой нужно декодировать CallIndex
        /// </summary>
        /// <param name="uiID"></param>
        /// <returns></returns>
        public string GetProtocolStringTaskName(uint uiID)
        {
            // ID 0 marks a deleted task. IDs at or above IdParamStudioTaskBase are parametric
            // studies; lower IDs are ordinary tasks. A parametric study that is not found still
            // gets the generic label, and an unknown ordinary ID gives "".
            if (uiID == 0)
                return nmMUI.nmMUISupport.nmProtocolCtlDeleted;
            if (uiID >= IdParamStudioTaskBase)
            {
                nmParametricTask ptsk = GetParametricStudy(uiID, true);
                return nmMUI.nmMUISupport.nmProtocolCtlParametricStudies + (null == ptsk ? "" : ": " + ptsk.Name);
            }
            for (int i = 0; i < Tasks.Count; i++)
            {
                nmTaskInfo task = Tasks[i];
                if (task.ID == uiID)
                    return nmMUI.nmMUISupport.nmProtocolCtlTasks + " : " + task.Name;
            }
            return "";
        }

        // На разные nm пространства расчета не разделяются потому что при переключении
        // теоретически (а не все, но многие) сетки переменных разные
        public int GetSortedParamsFullDefinition(out nmCollection clnVarsDependent, out nmCollection clnVarsIndependent, out nmCollection clnObjectives, out nmCollection clnConstraints)
        {
            return (GetSortedParamsFullDefinition(this, out clnVarsDependent, out clnVarsIndependent, out clnObjectives, out clnConstraints));
        }
        public static int GetSortedParamsFullDefinition(nmProjInfoCls nmpiProj, out nmCollection clnVarsDependent, out nmCollection clnVarsIndependent, out nmCollection clnObjectives, out nmCollection clnConstraints)
        {
            return GetSortedParamsFullDefinition(nmpiProj, nmpiProj.Tasks.SelectedTask, out clnVarsDependent, out clnVarsIndependent, out clnObjectives, out clnConstraints);
        }
        // Вариант с передачей задачи - используется в некоторых местах для окон при открытии - нельзя, чтобы все окна использовали бы Tasks.SelectedTask,
        // в принцип, для некоторых окон все равно важна только информация file
        public static int GetSortedParamsFullDefinition(nmProjInfoCls nmpiProj, nmTaskInfo nmti, out nmCollection clnVarsDependent, out nmCollection clnVarsIndependent, out nmCollection clnObjectives, out nmCollection clnConstraints)
        {
            clnVarsDependent = new nmCollection();
            clnVarsIndependent = new nmCollection();
            clnObjectives = new nmCollection();
            clnConstraints = new nmCollection();

            if (null == nmti)
                return 0;
            int iCounterCheckAllParamsAreFileItemProjLink = 0;
            int res = 0;
            // Основные параметры задачи
            foreach (nmInTaskParamInfo tp in nmti.InParams)
            {
                // RefID must resolve to a file parameter: another element type makes the cast
                // throw InvalidCastException, and a missing element is skipped.
                nmFileParamInfo param = (nmFileParamInfo)nmpiProj.ElemFromID(tp.RefID);
                if (param != null)
                {
                    string script = "</b><br>" + nmTaskParamInfoHelper.TaskParamToolTipText(nmpiProj, nmti, tp);
                    // Control input parameters are independent variables; every other input type
                    // is dependent.
                    if (nmTaskParamType.Control == (tp).Type)
                        clnVarsIndependent.Add("<b>" + param.Name + script);
                    else
                        clnVarsDependent.Add("<b>" + param.Name + script);
                    iCounterCheckAllParamsAreFileItemProjLink++;
                }
            }

            res = 0;
            foreach (nmOutTaskParamInfo tp in nmti.OutParams)
            {
                nmFileParamInfo param = (nmFileParamInfo)nmpiProj.ElemFromID(tp.RefID);
                if (param != null)
                {
                    if (tp.LimitType != nmOutTaskParamLimitType.NotLimited)
                    {
                        res++;
                        if (tp.LimitType == nmOutTaskParamLimitType.MinMaxLimited)
                        {
                            res++;
                            string script = "</b><br>" + nmTaskParamInfoHelper.TaskParamToolTipText(nmpiProj, nmti, tp, true, false, nmOutTaskParamLimitType.MinMaxLimited);
                            clnConstraints.Add("<b>" + param.Name + script);
                        }
                        else
                        {
                            string script = "</b><br>" + nmTaskParamInfoHelper.TaskParamToolTipText(nmpiProj, nmti, tp, true, false);
                            clnConstraints.Add("<b>" + param.Name + script);
                        }
                    }
                    // An output parameter can be both a constraint and an objective; only Control
                    // type stays out of objectives.
                    if (tp.Type != nmTaskParamType.Control)
                    {
                        string script = "</b><br>" + nmTaskParamInfoHelper.TaskParamToolTipText(nmpiProj, nmti, tp, false, true);
                        clnObjectives.Add("<b>" + param.Name + script);
                    }
                    iCounterCheckAllParamsAreFileItemProjLink++;
                }
            }
            // Синтетические задачи независимо от того, какая из  коллекций содержит, считаем -
            // ошибаться почти невозможно - если нет выходного параметра, то она точно вводится
            foreach (nmSyntheticTaskParamInfo synp in nmti.SyntheticParams)
            {
                // Synthetic parameters follow the same bound count and objective rule as output
                // parameters.
                if (nmSyntheticTaskParamLimitType.NotLimited != synp.LimitType)
                {
                    res++;
                    string script = "</b><br>" + nmTaskParamInfoHelper.TaskParamToolTipText(nmti, synp, true, false);
                    if (synp.LimitType == nmSyntheticTaskParamLimitType.MinMaxLimited)
                    {
                        res++;
                    }
                    clnConstraints.Add("<b>" + synp.Name + script);
                }
                if (nmTaskParamType.Control != synp.Type)
                {
                    string script = "</b><br>" + nmTaskParamInfoHelper.TaskParamToolTipText(nmti, synp, false, true);
                    clnObjectives.Add("<b>" + synp.Name + script);
                }
                iCounterCheckAllParamsAreFileItemProjLink++;
            }
            return (res);
        }
        public int GetSortedParams(out nmCollection clnVarsDependent, out nmCollection clnVarsIndependent, out nmCollection clnObjectives, out nmCollection clnConstraints)
        {
            // Uses the selected task.
            return GetSortedParams(this, Tasks.SelectedTask, out clnVarsDependent, out clnVarsIndependent, out clnObjectives, out clnConstraints);
        }
        public int GetSortedParams(nmTaskInfo nmti, out nmCollection clnVarsDependent, out nmCollection clnVarsIndependent, out nmCollection clnObjectives, out nmCollection clnConstraints)
        {
            return GetSortedParams(this, nmti, out clnVarsDependent, out clnVarsIndependent, out clnObjectives, out clnConstraints);
        }
        public int GetSortedParams(nmTaskInfo nmti, SortedParamsRetModes mode, out nmCollection clnVarsDependent, out nmCollection clnVarsIndependent, out nmCollection clnObjectives, out nmCollection clnConstraints)
        {
            return GetSortedParams(this, nmti, mode, out clnVarsDependent, out clnVarsIndependent, out clnObjectives, out clnConstraints);
        }
        public static int GetSortedParams(nmProjInfoCls nmpiProj, nmTaskInfo nmti, out nmCollection clnVarsDependent, out nmCollection clnVarsIndependent, out nmCollection clnObjectives, out nmCollection clnConstraints)
        {
            // Defaults to SortedParamsRetModes.OnlyNames.
            return GetSortedParams(nmpiProj, nmti, SortedParamsRetModes.OnlyNames, out clnVarsDependent, out clnVarsIndependent, out clnObjectives, out clnConstraints);
        }
        public static int GetSortedParams(nmProjInfoCls nmpiProj, out nmCollection clnVarsDependent, out nmCollection clnVarsIndependent, out nmCollection clnObjectives, out nmCollection clnConstraints)
        {
            return GetSortedParams(nmpiProj, nmpiProj.Tasks.SelectedTask, out clnVarsDependent, out clnVarsIndependent, out clnObjectives, out clnConstraints);
        }
#endif


    }
}
