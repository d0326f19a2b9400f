/*
 * Answers questions about data transfers between the project's models, and manages the project
 * file's write lock. Transfer links are stored on input files (a transfer file) and on input
 * parameters of type Transfer (a RefID), and the collectors turn them into maps from source ID to
 * destination IDs. Those maps are turned into destination files and models, and a recursive walk
 * uses them to reset downstream model stages and gather outputs to clear. Parameter gathering and
 * protocol-point filling walk models, files and parameters in the same order, so protocol column
 * positions depend on that order. The static lock members share the _lockedProjFile stream:
 * ProjFileLock sets it, ProjFileUnlock closes and clears it, and ReadOnlyProj and IsLockedSource
 * read it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using System.Runtime.Serialization;

using Microsoft.Scripting;
using Microsoft.Scripting.Hosting;
using IronPython.Runtime;
using IronPython.Runtime.Operations;

using iosoLog;
using nmShared; //Ситуация достаточно обычная, так что шаред не отделял
using nmWinControls;
using nmMUI;
using nmOptimizerLib;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace nmProjInfo
{
    public partial class nmProjInfoCls : InmSerializeHelperSite, ISerializable
    {
        public void ReplacePaths(string find, string replace)
        {
            // Matching ignores case and culture, so a stored path that differs from find only in
            // letter case is still replaced in every model.
            StringComparison stringComparison = StringComparison.InvariantCultureIgnoreCase;
            foreach(nmModelInfo m in Models)
                m.ReplacePaths(find, replace, false, stringComparison);
        }

        /// <summary>
        /// Null when there is no active project or it has no file path yet, for example a new
        /// project that was never saved.
        /// </summary>
        public static string ProjDir
        {
            get
            {
                return (ActiveProject != null) && !String.IsNullOrEmpty(ActiveProject.ProjFilePath)
                     ? Path.GetDirectoryName(ActiveProject.ProjFilePath)
                     : null;
            }
        }

        /// <summary>
        /// Asks the shared helper whether a transfer from mSrc into mDst is allowed in this
        /// project. The filtered model collectors below call it once for every model.
        /// </summary>
        public bool CheckTransfer(nmModelInfo mDst, nmModelInfo mSrc)
        {
            return nmProjInfoHelper.CheckTransfer(this, mDst, mSrc);
        }

        /// <summary>
        /// Собирает словарь со входами-приёмниками трансфера (для параметров или файлов).
        /// </summary>
        /// <param name="collectParameters">Собирает параметры: вход-источник -> вход-приёмник</param>
        public Dictionary<uint, HashSet<uint>> CollectTransfersDestinations(
             nmModelInfo[] models, bool collectParameters = true, bool collectFiles = true, bool onlyLocal = false)
        {
            // Builds a map from each transfer source ID to the input IDs that read from it. Every
            // model in the project is scanned, but a link is kept only when its source element
            // belongs to one of the given models. The result answers "who consumes these models'
            // outputs".
            var ret = new Dictionary<uint, HashSet<uint>>();

            // Null means every model, so the mask below then holds all model IDs.
            models = models ?? Models.ToArray(); // если явно не указано, то будет проверка всего проекта

            // Set of source model IDs, so that the mask test in the loop is a hash lookup.
            var modelIDsMask = new HashSet<uint>();
            foreach(var m in models)
                modelIDsMask.Add(m.ID);

            // ищем все трансфер-файлы и трансфер-параметры в проекте (не в моделях из параметров)
            foreach(var m in Models)
                if(!m.isLoop)
                    if(!onlyLocal || lornetroConnectionInfoHelper.IsLocalConnection(m.IP))
                        foreach(var f in m.InFiles)
                        {
                            // An input file that has a transfer file is a file transfer. Its own
                            // parameters are not examined for parameter transfers.
                            if(null != f.nmdfiTransferFile)
                            {
                                if(collectFiles)
                                {
                                    // The transfer file's ID is mapped to the model that owns it,
                                    // and that model's ID is tested against the mask.
                                    var refModel = IdToModel(f.nmdfiTransferFile.ID);
                                    if(modelIDsMask.Contains(refModel.ID))
                                        ret.SetDetailValue(f.nmdfiTransferFile.ID, f.ID);
                                }
                                // Skips the parameter scan even when collectFiles is false, so a
                                // transfer file's parameters never produce parameter links.
                                continue;
                            }
                            if(collectParameters)
                                foreach(var p in f.Params)
                                    if(nmFileParamType.Transfer == p.Type)
                                    {
                                        // RefID of a Transfer parameter is the source parameter's
                                        // ID. Its owning model decides whether the link is kept.
                                        var refModel = IdToModel(p.RefID);
                                        if(modelIDsMask.Contains(refModel.ID))
                                            ret.SetDetailValue(p.RefID, p.ID);
                                    }
                        }

            // Shape: source ID to set of destination IDs. For example, output parameter 10 read by
            // inputs 21 and 35 gives {10: {21, 35}}.
            return ret;
        }

        /// <summary>
        /// Single-model form, used with separate parameter and file passes by
        /// CollectModelTransDestinations.
        /// </summary>
        public Dictionary<uint, HashSet<uint>> CollectTransfersDestinations(
                         nmModelInfo model, bool collectParameters = true, bool collectFiles = true, bool onlyLocal = false) =>
                            CollectTransfersDestinations(new[] { model }, collectParameters, collectFiles, onlyLocal);

        /// <summary>
        /// Собирает словарь с выходами-источниками трансфера для параметров и файлов моделей или для всего проекта при models==null.
        /// </summary>
        /// <param name="models">Если null то весь проект</param>
        /// <param name="collectParameters">Собирать параметры: key= выходной источник (параметр) -> value2= входной приёмник (параметр).</param>
        /// <param name="collectFiles">Собирать файлы: key= выходной источник (файл) -> value2= входной приёмник (файл).</param>
        public Dictionary<uint, HashSet<uint>> CollectTransfersSources(
                         nmModelInfo[] models, bool collectParameters = true, bool collectFiles = true, bool onlyLocal = false)
        {
            // Unlike CollectTransfersDestinations, only the given models' inputs are scanned and
            // there is no mask. The map therefore lists what these models read, keyed by source,
            // whatever model owns the source.
            var ret = new Dictionary<uint, HashSet<uint>>();

            // The uint[] overload may already have turned null into the full list. A second
            // substitution changes nothing.
            models = models ?? Models.ToArray(); // null дважды можно передать, сбоев не будет

            // ищем все трансфер-файлы и трансфер-параметры в проекте (не в моделях из параметров)
            foreach(var m in models)
                if(!m.isLoop)
                    if(!onlyLocal || lornetroConnectionInfoHelper.IsLocalConnection(m.IP))
                        foreach(var f in m.InFiles)
                        {
                            // trans-File
                            if(null != f.nmdfiTransferFile)
                            {
                                // Key is the transfer file's ID and the value is this input file's
                                // ID.
                                if(collectFiles)
                                    ret.SetDetailValue(f.nmdfiTransferFile.ID, f.ID);
                                // A transfer input file contributes no parameter links, as in the
                                // destinations collector.
                                continue;
                            }
                            // trans-Param collection
                            if(collectParameters)
                                foreach(var p in f.Params)
                                    if(nmFileParamType.Transfer == p.Type)
                                        ret.SetDetailValue(p.RefID, p.ID);
                        }
            // Loop models (isLoop) and, with onlyLocal, models on non-local connections contribute
            // nothing.
            return ret;
        }

        public Dictionary<uint, HashSet<uint>> CollectTransfersSources(
                    uint[] modelIDs, bool collectParameters = true, bool collectFiles = true, bool onlyLocal = false)
        {
            // Если ничего не указали, то весь проект
            if(modelIDs == null)
                return CollectTransfersSources(Models.ToArray(), collectParameters, collectFiles, onlyLocal);

            // Формируем список выбранных моделей
            var models = new nmModelInfo[modelIDs.Length];
            // Each ID is used as a key into Models. The resulting array keeps the caller's ID
            // order.
            for(int i = 0; i < modelIDs.Length; i++)
                models[i] = Models[modelIDs[i]];

            return CollectTransfersSources(models, collectParameters, collectFiles, onlyLocal);
        }

        /// <summary>
        /// Single-model convenience overload.
        /// </summary>
        public Dictionary<uint, HashSet<uint>> CollectTransfersSources(
                     nmModelInfo model, bool collectParameters = true, bool collectFiles = true, bool onlyLocal = false) =>
                        CollectTransfersSources(new[] { model }, collectParameters, collectFiles, onlyLocal);

        // Свободные входы для аппроксимированных функций ИМИТАТОРА игнорируются. Загрушки для файлов как приёмников - тоже.
        // idSrc может быть: как параметром, так и трансфер/файлом.
        public void CollectFreeAndExistsTransferDestinations(int idSrc, out HashSet<int> freeDestinations, out HashSet<int> existingDestinations)
        {
            // Both sets are created before any early return, so callers always receive empty sets
            // rather than nulls.
            freeDestinations = new HashSet<int>();
            existingDestinations = new HashSet<int>();

            // Zero means no source. modelSrc stays null, and the model-level transfer check below
            // is then skipped for every model.
            var modelSrc = (0 == idSrc) ? null : IdToModel((uint)idSrc);

            // Для имитаторов не нужны трансферы - там иные механизмы передачи управления
            if(modelSrc != null && modelSrc.isLoop)
                return;

            // The lookup can return the file that contains a parameter. It counts as a file source
            // only when its own ID equals idSrc.
            var dataFileSrc = (0 == idSrc) ? null : IdToDataFile((uint)idSrc);
            if((null != dataFileSrc) && (dataFileSrc.ID != idSrc))
                dataFileSrc = null;

            // True only when idSrc names a data file itself, not a parameter inside one.
            var isTransferFileSrc = (null != dataFileSrc);
            // A file source in a model that does not support file transfer yields two empty sets.
            if(isTransferFileSrc && (null != modelSrc) && !modelSrc.FileTransferSupported) // raw-файлы встроенного источника
                return;

            // пришел параметр или транс-файл (уже связан с файлом)?
            var elemSrc = (0 == idSrc) ? null : ElemFromID((uint)idSrc);

            // Each non-loop model is a candidate destination, and the candidate filters below run
            // before its inputs are read.
            foreach(var m in Models)
            {
                // Loop models are never destinations, just as loop sources were rejected above.
                if(m.isLoop) // Для имитаторов не нужны трансферы - там иные механизмы передачи управления
                    continue;

            // Проверяем возможность файлового трансфера для текущей модели
                if(isTransferFileSrc && !m.FileTransferSupported)
                    continue;

                // Проверка возможности трансфера.
                if((null != modelSrc) && !nmProjInfoHelper.CheckTransfer(this, m, modelSrc))
                    continue;
                // An array source can only go to models that accept array transfers.
                if(elemSrc is nmArrayInfo)
                {
                    if(!m.CanAcceptArrayTransfer)
                        continue;
                }

                // For a file source only input files are matched. For a parameter source every
                // input parameter is classified as free or existing.
                foreach(var f in m.InFiles)
                {
                    // fileTrans match, Param
                    if(isTransferFileSrc)
                    {
                        // 1. М.б. по первоначальному запросу src-ID оказался файл.
                        // 2. Если не уже заданный источник, то будет обработан выше в elem...
                        if((idSrc != f.ID) && (null != f.nmdfiTransferFile) && (f.nmdfiTransferFile.ID == dataFileSrc.ID))
                            existingDestinations.Add((int)f.ID);
                        // A file source never yields parameter destinations.
                        continue;
                    }
                    // Param
                    foreach(var p in f.Params)
                    {
                        // String-format inputs and the source itself are never offered.
                        if((idSrc == p.ID) || (nmFileParamFormatType.String == p.Format.FormatType)) // idTo==idSrc - откисей трансфера параметра из текстового файла не имеем
                            continue;
                        // Any non-transfer input is free. A Transfer input is existing only when
                        // its RefID points at idSrc. Example with idSrc 10: inputs 21 (plain), 22
                        // (Transfer, RefID 10) and 23 (Transfer, RefID 11) give free {21} and
                        // existing {22}, and 23 is left out.
                        if(nmFileParamType.Transfer != p.Type)
                            freeDestinations.Add((int)p.ID);
                        else if(p.RefID == idSrc)
                            existingDestinations.Add((int)p.ID);
                    }
                }

                // Для src-файла добавляем m-ID
                if(isTransferFileSrc)
                    freeDestinations.Add((int)m.ID);
            }
        }

        // По переданному src-ID возвращает список возможных Generic-Dst-IDей. Может быть запрошен трансфер от параметра или файла.
        // Проверяет возможность трансфера в текущую версию. ID, по которым осуществляется трансфер, не будут отфильтрованы по границам приближения.
        public HashSet<int> CollectFreeTransferDestinations(int idSrc)
        {
            // Runs the full collection and discards the existing set.
            HashSet<int> freeDestinations;
            HashSet<int> existingDestinations;

            CollectFreeAndExistsTransferDestinations(idSrc, out freeDestinations, out existingDestinations);
            return freeDestinations;
        }

        /// <summary>
        /// Casts to int for the shared collector and back to uint for the result.
        /// </summary>
        public HashSet<uint> CollectExistsTransferDestinations(uint idSrc) => 
                new HashSet<uint>(CollectExistsTransferDestinations((int)idSrc).Select(x => (uint)x));

        /// <summary>
        /// Runs the full collection and discards the free set.
        /// </summary>
        public HashSet<int> CollectExistsTransferDestinations(int idSrc)
        {
            HashSet<int> freeDestinations;
            HashSet<int> existingDestinations;

            CollectFreeAndExistsTransferDestinations(idSrc, out freeDestinations, out existingDestinations);
            return existingDestinations;
        }

        /// <summary>
        /// Models are tested in Models order. mDst itself is included if CheckTransfer allows it.
        /// </summary>
        public List<nmModelInfo> CollectFilteredTransferSourceModels(nmModelInfo mDst, TransfersCollectConditions condition = TransfersCollectConditions.Permitted)
        {
            var ret = new List<nmModelInfo>();

            foreach(var mSrc in Models)
            {
                bool bCheckOk = CheckTransfer(mDst, mSrc);

                // Forbidden inverts each check, so the two conditions split Models into disjoint
                // lists.
                if(TransfersCollectConditions.Forbidden == condition)
                    bCheckOk = !bCheckOk;

                if(bCheckOk)
                    ret.Add(mSrc);
            }

            return ret;
        }

        /// <summary>
        /// Mirror of the source-model filter, with mSrc fixed and each project model tried as
        /// destination.
        /// </summary>
        public List<nmModelInfo> CollectFilteredTransferDestinationModels(nmModelInfo mSrc, TransfersCollectConditions condition = TransfersCollectConditions.Permitted)
        {
            var ret = new List<nmModelInfo>();

            foreach(var mDst in Models)
            {
                bool bCheckOk = CheckTransfer(mDst, mSrc);

                if(TransfersCollectConditions.Forbidden == condition)
                    bCheckOk = !bCheckOk;

                if(bCheckOk)
                    ret.Add(mDst);
            }

            return ret;
        }

        public Dictionary<string, nmProjInfoElemIndex> CollectTransParamsDstFiles(Dictionary<uint, HashSet<uint>> transDstParamIds, Dictionary<string, nmProjInfoElemIndex> transDstFiles)
        {
            // A null target starts a new dictionary. Otherwise results are appended to the
            // caller's one and it is returned.
            if(null == transDstFiles)
                transDstFiles = new Dictionary<string, nmProjInfoElemIndex>();

            // Трансферы параметров
            foreach(var idSrc_kvp in transDstParamIds)
            {
                var idSrc = idSrc_kvp.Key;
                var idsDst = idSrc_kvp.Value;

                foreach(var idDst in idsDst)
                {
                    // Each destination must be an input parameter. Any other type is only logged
                    // by the assert and still processed.
                    var idx = IdToIndex(idDst);
                    AddToLogAssertIf($"RespondOnResetModelProject. Ожидается только входной параметр в качестве приемника трансфер-параметра, " +
                                     $"а передали '{idx.Type}' (idDst = {idDst}) для idSrc = {idSrc}.",
                        (idx.Type != nmProjInfoElemType.ModelFileInParam));

                    // Clearing slot 1 and switching the type makes the index refer to the input
                    // file that holds the parameter. Several parameters of one file then produce
                    // the same key.
                    idx.Indexes[1] = -1;
                    idx.Type = nmProjInfoElemType.ModelFileIn;
                    var key = idx.Key;

                    // Keyed by the index key, so each destination file is stored once however many
                    // of its parameters are transfer targets.
                    if(!transDstFiles.ContainsKey(key))
                        transDstFiles.Add(key, idx); // Добавляем файл входа-приёмника из параметра-трансфера.
                }
            }

            return transDstFiles;
        }

        /// <summary>
        /// Same merging as CollectTransParamsDstFiles, except that the destinations are already
        /// input files and their indexes are stored unchanged.
        /// </summary>
        public Dictionary<string, nmProjInfoElemIndex> CollectTransDstFiles(Dictionary<uint, HashSet<uint>> transDstFilIdes, Dictionary<string, nmProjInfoElemIndex> transDstFiles)
        {
            if(null == transDstFiles)
                transDstFiles = new Dictionary<string, nmProjInfoElemIndex>();

            // Трансферы файлов
            foreach(var idSrc_kvp in transDstFilIdes)
            {
                var idSrc = idSrc_kvp.Key;
                var idsDst = idSrc_kvp.Value;

                foreach(var idDst in idsDst)
                {
                    // Expects file indexes only. A mismatch is logged and the entry is still added
                    // under its key.
                    var idx = IdToIndex(idDst);
                    AddToLogAssertIf($"CollectTransDstFiles. Ожидается только входной файл в качестве приемника трансфер-файла, " +
                                     $"а передали '{idx.Type}' (idDst = {idDst}) для idSrc = {idSrc}.",
                        (idx.Type != nmProjInfoElemType.ModelFileIn));

                    var key = idx.Key;

                    if(!transDstFiles.ContainsKey(key))
                        transDstFiles.Add(key, idx);
                }
            }

            return transDstFiles;
        }

        /// <summary>
        /// Resolves every destination ID in the map to its owning model and adds it to the set. IDs
        /// without a model are logged and skipped.
        /// </summary>
        private void AddTransDstModelToHash(HashSet<nmModelInfo> transDstModels, Dictionary<uint, HashSet<uint>> transDst)
        {
            foreach(var idSrc_kvp in transDst)
            {
                var idsDst = idSrc_kvp.Value;

                foreach(var idDst in idsDst)
                {
                    // Destination IDs can be parameters or files. IdToModel maps either to the
                    // model that holds it.
                    var modelDst = IdToModel(idDst);
                    AddToLogAssertIf($"RespondOnResetModelProject. Не найдена модель с ID = {idDst}.", (null == modelDst));

                    if((null != modelDst) && !transDstModels.Contains(modelDst))
                        transDstModels.Add(modelDst);
                }
            }
        }

        /// <summary>
        /// Outputs: parameter links and file links that read from m, kept apart, and the set of
        /// models that own those destinations.
        /// </summary>
        public void CollectModelTransDestinations(nmModelInfo m, bool onlyLocal,
            out Dictionary<uint, HashSet<uint>> transDstParams, out Dictionary<uint, HashSet<uint>> transDstFiles, out HashSet<nmModelInfo> transDstModels)
        {
            // Two passes with opposite flags, so parameter and file links never share a
            // dictionary.
            transDstParams = CollectTransfersDestinations(m, true, false, onlyLocal);
            transDstFiles = CollectTransfersDestinations(m, false, true, onlyLocal);

            // A model reached by both a parameter link and a file link appears once, because the
            // set is shared by both additions.
            transDstModels = new HashSet<nmModelInfo>();
            AddTransDstModelToHash(transDstModels, transDstParams);
            AddTransDstModelToHash(transDstModels, transDstFiles);
        }

        /// <summary>
        /// Marks every output parameter of the model with a null value. IDs already present keep
        /// their value. A null dictionary starts a new one, which is returned.
        /// </summary>
        public Dictionary<uint, object> CollectOutputsToClear(Dictionary<uint, object> outputsToClear, nmModelInfo transDstModel)
        {
            if(outputsToClear == null)
                outputsToClear = new Dictionary<uint, object>();

            foreach(var outFile in transDstModel.OutFiles)
            {
                foreach(var outParam in outFile.Params)
                {
                    // Checked so that repeated calls for the same model, as the recursive walk
                    // below makes, do not throw on Add.
                    if(!outputsToClear.ContainsKey(outParam.ID))
                        outputsToClear.Add(outParam.ID, null);
                }
            }

            return outputsToClear;
        }

        /// <summary>
        /// True when p matches any enabled class: bOut with an Out parameter, bTransfer with a
        /// Transfer parameter, bText with a String-format In parameter, or bIn with a non-String In
        /// parameter. Null gives false.
        /// </summary>
        public static bool CheckParamType(nmFileParamInfo p, bool bIn, bool bTransfer, bool bOut, bool bText)
        {
            if(null == p)
                return false;

            // Each nested if rules out one class. Reaching the inner return means only the
            // plain-input test is left. Example: an In parameter in String format with bIn true
            // and bText false fails the text test and also the plain test, so it returns false.
            if(!bOut || nmFileParamType.Out != p.Type)
                if(!bTransfer || nmFileParamType.Transfer != p.Type)
                    if(!bText || nmFileParamType.In != p.Type || nmFileParamFormatType.String != p.Format.FormatType)
                        return bIn && (nmFileParamType.In == p.Type) && !(nmFileParamFormatType.String == p.Format.FormatType);
            return true;
        }

        public static nmFileParamInfoCln GetParams(nmModelInfo[] models, bool bIn, bool bTransfer, bool bOut, bool bText, nmModelInfo nmiToSkip, bool protocolOrder)
        {
            // Этот метод поддерживает сборку параметров предназначенную для записи в протокол с указанием protocolOrder = true.
            // В этом случае сначала идут входные параметры, потом выходные параметры в порядке моделей.
            // Трансферы, текст и аппроксимации рассмотрены не были. Будьте аккуратны при работе с ним.
            var ret = new nmFileParamInfoCln();
            // A null array returns an empty collection, not null.
            if(models == null)
                return ret;

            var inParams = new nmFileParamInfoCln();
            var outParams = new nmFileParamInfoCln();

            foreach(var m in models)
            {
                if(nmiToSkip == m)
                    continue;

                // Input files are read only when one of the input-side classes is requested.
                if(bIn || bTransfer || bText)
                    foreach(var f in m.InFiles)
                        foreach(var p in f.Params)
                        {
                            if(CheckParamType(p, bIn, bTransfer, bOut, bText))
                            {
                                if(protocolOrder)
                                    inParams.Add(p);
                                else
                                    ret.Add(p);
                            }
                        }

                // Output files are read when bOut is set, and bText is passed as true there.
                if(bOut)
                    foreach(var f in m.OutFiles)
                        foreach(var p in f.Params)
                        {
                            // Out parameters match through the bOut test before the text flag is
                            // reached.
                            if(CheckParamType(p, bIn, bTransfer, bOut, true))
                            {
                                if(protocolOrder)
                                    outParams.Add(p);
                                else
                                    ret.Add(p);
                            }
                        }
            }

            // Example with models A and B: the default order is A.in, A.out, B.in, B.out, and with
            // protocolOrder it is A.in, B.in, A.out, B.out.
            if(protocolOrder) // - ветвь протокольного порядка.
            {
                ret.AddCln(inParams);
                ret.AddCln(outParams);
            }

            return ret;
        }

        /// <summary>
        /// A null project returns an empty collection. sort chooses between the order of SortModels
        /// values and plain Models order.
        /// </summary>
        public static nmFileParamInfoCln GetParams(nmProjInfoCls nmProj, bool bIn, bool bTransfer, bool bOut, bool bText, nmModelInfo nmiToSkip, bool sort)
        {
            var ret = new nmFileParamInfoCln();
            if(null == nmProj)
                return ret;

            List<nmModelInfo> models = sort
                    ? new List<nmModelInfo>(nmProj.SortModels().Values)
                    : new List<nmModelInfo>(nmProj.Models.ToArray());

            // Always passes protocolOrder as false, so results here stay grouped by model.
            return GetParams(models.ToArray(), bIn, bTransfer, bOut, bText, nmiToSkip, false);
        }

        /// <summary>
        /// Instance shortcut for the static project overload.
        /// </summary>
        public nmFileParamInfoCln GetParams(bool bIn, bool bTransfer, bool bOut, bool bText, nmModelInfo nmiToSkip, bool sort) =>
            GetParams(this, bIn, bTransfer, bOut, bText, nmiToSkip, sort);

        /// <summary>
        /// The dictionary is built from the gathered parameters by the shared helper.
        /// </summary>
        public Dictionary<uint, nmFileParamInfo> GetParamsDictionary(nmModelInfo[] models, bool bIn, bool bTransfer, bool bOut, bool bText, nmModelInfo nmiToSkip, bool protocolOrder = false) =>
            nmProjInfoHelper.FileParamsToDictionary(GetParams(models, bIn, bTransfer, bOut, bText, nmiToSkip, protocolOrder));

        /// <summary>
        /// Same as above over every model in the project.
        /// </summary>
        public Dictionary<uint, nmFileParamInfo> GetParamsDictionary(bool bIn, bool bTransfer, bool bOut, bool bText, nmModelInfo nmiToSkip, bool protocolOrder = false) =>
            nmProjInfoHelper.FileParamsToDictionary(GetParams(Models.ToArray(), bIn, bTransfer, bOut, bText, nmiToSkip, protocolOrder));

        /// <summary>
        /// Collects the arrays of every output file of the given models, or of all models when
        /// null, in model and file order.
        /// </summary>
        public List<nmArrayInfo> GetArrays(nmModelInfo[] models = null)
        {
            models = models ?? Models.ToArray();

            var retVal = new List<nmArrayInfo>();

            foreach(var m in models)
                foreach(var f in m.OutFiles)
                    retVal.AddRange(f.Arrays.Values.ToArray());

            return retVal;
        }

        /// <summary>
        /// Walks transfer links downstream from the given models. It sets each model's readiness
        /// stage and gathers every reached model's output parameters into outputsToClear. At least
        /// one of the two sets is needed, and a null one is replaced by the other.
        /// </summary>
        public void CollectOutputsToClearAndUnchecks(bool success, HashSet<nmModelInfo> transDstModelsTopLevel, HashSet<nmModelInfo> transDstModelsCurrentLevel,
                                                     Dictionary<uint, object> outputsToClear, bool onlyLocal)
        {
            // Два списка оказались нужными при сценарии "Расчёт доп. детали - даём Retry-ноль - доп. деталь корректно считается без сообщения об ошибке"
            SharedLog.AddToLogAssertIf($"CollectOutputsToClearAndUnchecks. Хотя бы один из двух списков должен быть передан.",
                (transDstModelsCurrentLevel == null) && (transDstModelsTopLevel == null));
            if(transDstModelsTopLevel == null) transDstModelsTopLevel = transDstModelsCurrentLevel;
            if(transDstModelsCurrentLevel == null) transDstModelsCurrentLevel = transDstModelsTopLevel;
            // Reference equality: true on the first call when both arguments are the same set or
            // one was null. Each recursive call passes a newly built set, so deeper levels get
            // false.
            bool bTopLevel = (transDstModelsTopLevel == transDstModelsCurrentLevel);

            // Only the first level of a successful run is marked PostCalculateDone. Every deeper
            // level, and every level after a failure, is reset to Undefined.
            foreach(var transDstModelTop in transDstModelsCurrentLevel)
                transDstModelTop.Stage = success && bTopLevel ? nmModelInfo.ReadinessStages.PostCalculateDone : nmModelInfo.ReadinessStages.Undefined;

            // For each model on this level, its outputs are queued for clearing and then the
            // models it feeds are processed as the next level.
            foreach(var transDstModel in transDstModelsCurrentLevel)
            {
                CollectOutputsToClear(outputsToClear, transDstModel);

                // Определяем следующий уровень трансферов и собираем его входы.
                HashSet<nmModelInfo> transDstModels;
                Dictionary<uint, HashSet<uint>> transDstParams, transDstFiles;
                // Uses both parameter and file links from this model, limited to local connections
                // when onlyLocal is set.
                CollectModelTransDestinations(transDstModel, onlyLocal, out transDstParams, out transDstFiles, out transDstModels);

                // Recursion with the same top-level set. A model whose outputs feed no transfer
                // gives an empty set, and the descent stops there.
                CollectOutputsToClearAndUnchecks(success, transDstModelsTopLevel, transDstModels, outputsToClear, onlyLocal);
            }
        }

        /// <summary>
        /// Adds the IDs of the model, file and parameter that contain or equal the given element to
        /// the set, skipping levels the index does not resolve. A file ID adds its model and
        /// itself, and a parameter ID adds all three.
        /// </summary>
        public void AppendNodesChain(HashSet<uint> showingElemList, int id)
        {
            // One index lookup serves all three resolvers, so each level is read from the same
            // index.
            var index = IdToIndex((uint)id);
            var vOrNull = ElemFromIndex(index);
            var param = vOrNull as nmFileParamInfo;
            var file = DataFileFromIndex(index);
            var model = ModelFromIndex(index);
            if(null != model)
            {
                if(!showingElemList.Contains(model.ID))
                    showingElemList.Add(model.ID);
            }
            if(null != file)
            {
                if(!showingElemList.Contains(file.ID))
                    showingElemList.Add(file.ID);
            }
            if(null != param)
            {
                if(!showingElemList.Contains(param.ID))
                    showingElemList.Add(param.ID);
            }
        }

        public bool GenerateTmpToSendInFile(nmModelInfo nmmiItem, nmDataFileInfo nmdfiItem, Control windowOwner, iosoLog.nmLog log,
            nmEventHandlerParamValueTruncated paramValueTruncated, string filePath)
        {
            // Создаётся временный файл для отправки. Не трансфер, т.к. не отличает tranfer-raw-запись и является бессмысленным.
            AddToLogAssertIf("nmProjInfo.GenerateTmpToSendInFile. Только не для трансфер-файлов.", (null != nmdfiItem.nmdfiTransferFile));

            // Fileless models have nothing to write. The assert records the unexpected call and
            // false is returned.
            if(nmmiItem.isFileless)
            {
                AddToLogAssertIf("nmProjInfo.GenerateTmpToSendInFile. Сюда не должны попадать модели встроенного Питона (если только они не заменены внешней аппроксимацией) и встроенная аппроксимация.", true);
                return false;
            }

            // Для файлов правильнее получить текст файла (а не всех input-файлов).
            // PYTHON'ы исключим заранее.
            var sTextPast = (nmModelTypeGuides.PYTHONModel == nmmiItem.ModelTypeGuid) ? "" : nmProjInfoHelper.FileGetText(this, nmmiItem, nmdfiItem, false, windowOwner, false);

            // Внутри выбирается соответствующие тексты файлов в зависимости от isTransferFile
            var sTextNewContent = FileTextFromData(nmmiItem, nmdfiItem, sTextPast, (null == paramValueTruncated) ? (nmEventHandlerParamValueTruncated)null : new nmEventHandlerParamValueTruncated(paramValueTruncated));
            // A null result from building the new text aborts with false and a log entry when a
            // log is given.
            if(null == sTextNewContent)
            {
                if(null != log)
                    log.Add("ERROR! GenerateTmpToSendInFile: null == sTextNewContent");
                return false;
            }

            // Repeats the fileless check in front of the write branch.
            if(nmmiItem.isFileless)
            {
                AddToLogAssertIf("nmProjInfoCls.GenerateTmpToSendInFile. Бесфайловые модели сюда не должны попадать.", true);
                return false;
            }
            else
            {
                // An empty or blank path is only logged. The write below then throws, and the
                // catch turns that into false.
                if(string.IsNullOrWhiteSpace(filePath))
                    AddToLogAssertIf("GenerateTmpToSendInFile. Пустой путь до файла.", true);

                try
                {
                    // The text is encoded with the data file's own encoding, and any existing file
                    // at the path is overwritten.
                    File.WriteAllBytes(filePath, nmDataConvert.StringToByteArray(sTextNewContent, nmdfiItem.Encoding));
                }
                catch(Exception exp)
                {
                    AddToLog("GenerateTmpToSendInFile.", exp, true);
                    return false;
                }
            }

            return true;
        }

        public nmProtocolPoint CreateProtocolPoint(Dictionary<uint, object> cachedValues, 
                bool useDefaults = true, Dictionary<uint, int> paramIndexesByID = null, bool fillInParams = true, bool fillOutParams = true, bool errorOnEmptyParams = true)
        {
            // Asks for a single point and fills it. A failed fill returns null instead of a partly
            // filled point.
            var point0 = GenerateProtocolPoints(1, false, null)[0];
            if(FillProtocolPointParams(point0, cachedValues, useDefaults, paramIndexesByID, fillInParams, fillOutParams, errorOnEmptyParams))
                return point0;

            return null;
        }

        public bool FillProtocolPointParams(nmProtocolPoint point, Dictionary<uint, object> cachedValues, 
            bool useDefaults = true, Dictionary<uint, int> paramIndexesByID = null, bool fillInParams = true, bool fillOutParams = true, bool errorOnEmptyParams = true)
        {
            var prj = this;
            int iMd, iPr;
            // iMd counts input slots and iPr counts output slots. Both follow model, file and
            // parameter order, so they must match the point's layout.
            iMd = iPr = 0;

            foreach(var m in prj.Models)
            {
                // With useDefaults the stored defaults are reloaded first, except for Python and
                // IronPython models.
                if(useDefaults && m.ModelTypeGuid != nmModelTypeGuides.PYTHONModel && m.ModelTypeGuid != nmModelTypeGuides.IronPYTHONModel)
                    prj.ReloadDefaultParamValues(m);

                foreach(var f in m.InFiles)
                {
                    foreach(var p in f.Params)
                    {
                        if(nmFileParamType.Transfer == p.Type || p.Format.FormatType == nmFileParamFormatType.String)
                            continue;

                        // Transfer and String-format inputs were skipped above and take no slot.
                        // Every other input advances iMd, whether it gets a value or not.
                        var checkVal = cachedValues.ContainsKey(p.ID);
                        if(!checkVal)
                        {
                            // A missing value is written into the caller's cachedValues as the
                            // default converted to a cell value, so the dictionary is changed.
                            if(useDefaults)
                            {
                                cachedValues.Add(p.ID, nmConverter.DefaultToCellValue(p.defaultValue));
                                checkVal = true;
                            }
                            else if(errorOnEmptyParams)
                            {
                                AddToLogAssert("FillProtocolPointParams. Заполнены не все параметры");
                                nmMessageBox.ShowError("Заполнены не все параметры");
                                return false;
                            }
                        }

                        // When a value is missing, useDefaults is false and errorOnEmptyParams is
                        // false, no value is written and the slot is left as it is.
                        if(checkVal)
                        {
                            // A present but null value is an error only when errorOnEmptyParams is
                            // set. It then shows a message naming the parameter and model and
                            // stops.
                            if((null == cachedValues[p.ID]) && errorOnEmptyParams)
                            {
                                String sError = String.Format(nmMUISupportForm.nmProjSettings_lornetroModelLinksWithBtnsCtl_Calculate_modelLinks_ValueNotFound_ErrMsg, p.Name, m.Name);
                                AddToLogAssert("FillProtocolPointParams: " + sError);
                                nmMessageBox.ShowError(sError, nmMUISupportForm.nmProjSettings_lornetroModelLinksWithBtnsCtl_Calculate_Prepare_ErrCaption);
                                return false;
                            }

                            if(fillInParams)
                                point.InParams[iMd] = cachedValues[p.ID];

                            // Dictionary.Add throws on a duplicate key, so paramIndexesByID should
                            // come in without these parameter IDs.
                            if(paramIndexesByID != null)
                                paramIndexesByID.Add(p.ID, iMd);
                        }
                        iMd++;
                    }
                }
            }
            // The point's input array length must equal the slot count. Example: model A with
            // inputs x and y (y a Transfer) and model B with inputs z (String) and w gives x at 0,
            // w at 1, and 2 slots.
            AddToLogAssertIf("ASSERT! Рассинхронизация. Кол-во in-параметров в точке протокола не совпадает с кол-вом in-параметров в проекте (трансферы и текстовые исключаются).", 
                ((point.InParams != null) && (point.InParams.Length != iMd)) || ((point.InParams == null) && (iMd > 0)));

            // Подставляем out-параметры
            foreach(var m in prj.Models)
            {
                foreach(var f in m.OutFiles)
                {
                    foreach(var p in f.Params)
                    {
                        // Only outputs found in the cache are written or indexed. There are no
                        // defaults or errors for outputs.
                        if(cachedValues.ContainsKey(p.ID))
                        {
                            if(fillOutParams)
                                point.OutParams[iPr] = cachedValues[p.ID];

                            // Output indexes continue after all inputs. With 2 inputs, the first
                            // output maps to 2.
                            if(paramIndexesByID != null)
                                paramIndexesByID.Add(p.ID, iPr + iMd);
                        }
                        // Every output parameter advances iPr, so absent outputs still keep their
                        // position.
                        iPr++;
                    }
                }
            }

            return true;
        }

        public void UpdateModelProcessBaseConnection(Dictionary<string, IConnectionInfo> loadedConnections, lornetroModelProcesses mp)
        {
            // The process record's RefID picks the model whose connection setting is the base
            // connection.
            var modelRef = Models[(uint)mp.RefID];
            AddToLogAssertIf("UpdateModelProcessBaseConnection. Ошибка в проекте: в Models не найдена модель по RefID, указанному в списке параллельных процессов: " + mp.RefID.ToString(), (null == modelRef));

            // Обрабатываем основной тэг. Его нужно поставить первым, либо удалить, если диалог покажет, что он не в списке
            string mpBaseRefConnectionID = modelRef.connectionSettingsUID;
            lornetroModelProcesses.ConnectionInfo mpBaseRefConnection = null;

            var coll = new List<lornetroModelProcesses.ConnectionInfo>(mp.Connections.Values);
            // If the base connection is missing from the process, a new unchecked entry is built.
            // Its connection comes from the loaded list when that has the ID, and otherwise from
            // RestoreConnection.
            if(!mp.Connections.ContainsKey(mpBaseRefConnectionID))
            {
                // не отыскали текущее соединение (в ProjInfo.loadedConnections), создаём его сами
                mpBaseRefConnection = new lornetroModelProcesses.ConnectionInfo();
                mpBaseRefConnection.Checked = false;

                if(loadedConnections.ContainsKey(mpBaseRefConnectionID))
                    mpBaseRefConnection.Connection = (lornetroNetworkConnectionInfo)loadedConnections[mpBaseRefConnectionID];
                else
                    RestoreConnection(modelRef, mpBaseRefConnection);
            }
            else
            {
                // найден, ставим его первым в списке (на самом деле, нужный тэг может быть и второй - после под-базового)
                int ii = 0;
                while(ii <= coll.Count && coll[ii].Connection.GetUniqID() != mpBaseRefConnectionID) ii++;
                AddToLogAssertIf($"UpdateModelProcessBaseConnection. Соединение (модель ID = {mp.RefID}, connectionID = {mpBaseRefConnectionID}) " +
                                 $"не найдено, но этот вариант должен быть обработан выше по коду, в mp.Connections.ContainsKey.", coll.Count == ii);

                // When the base connection is already first, mpBaseRefConnection stays null and
                // the dictionary is left unchanged.
                if(ii != 0)
                {
                    mpBaseRefConnection = coll[ii];
                    coll.RemoveAt(ii);
                }
            }

            // Rebuilds the dictionary with the base connection added first and the rest re-added
            // in their previous order.
            if(null != mpBaseRefConnection)
            {
                mp.Connections.Clear();
                mp.Connections.Add(mpBaseRefConnection.Connection.GetUniqID(), mpBaseRefConnection); // Первым должен идти тот, который совпал с Connection упомянутой модели

                foreach(var i in coll) // завершаем перезаписью - будет и default, и залипшие
                    mp.Connections.Add(i.Connection.GetUniqID(), i);
            }
        }

        /// <summary>
        /// This overload uses the connection list loaded by lornetroConnectionInfoHelper.LoadList.
        /// </summary>
        public void UpdateModelProcessBaseConnection(lornetroModelProcesses mp) => UpdateModelProcessBaseConnection(lornetroConnectionInfoHelper.LoadList(), mp);

        // ===================== StaticMembers Section ============================

        public static bool ReadOnlyProj
        {
            get
            {
                AddToLogAssertIf("ReadOnlyProj: нет активного проекта, или не указан проектный файл (новый проект, не сохранялся), или нет файла на диске, но существует блокировка файла.",
                    (null != _lockedProjFile) && ((null == ActiveProject) || String.IsNullOrEmpty(ActiveProject.ProjFilePath) || !File.Exists(ActiveProject.ProjFilePath)));

                // True when this process holds no lock but a saved project file exists on disk.
                // That is the state after a failed lock. A project that was never saved is never
                // read-only.
                return (null == _lockedProjFile) && (null != ActiveProject) && !String.IsNullOrEmpty(ActiveProject.ProjFilePath) && File.Exists(ActiveProject.ProjFilePath);
            }
        }

        // Если текущее приложение уже держит блокировку на projPath, то исключения не будет. Метод пригоден для повторной блокировки при сохранении в тот же файл проекта.
        public static bool LockSource(string projPath)
        {
            // Thin alias of ProjFileLock.
            return ProjFileLock(projPath);
        }

        public static void UnlockSource()
        {
            ProjFileUnlock();
        }

        // ---- фунции блокировки проектов от записи ---

        public static bool ProjFileLock(string file)
        {
            SharedLog.AddToLog("ProjFileLock. Заблокировать файл проекта: " + file);

            AddToLogAssertIf("LockFile. Файл проекта не найден: " + file,
                !File.Exists(file));
            // Only logged. When the open succeeds, the earlier stream in _lockedProjFile is
            // replaced.
            AddToLogAssertIf("LockFile. Это приложение уже имеет блокировку проектного файла.",
                _lockedProjFile != null);

            try
            {// файл блокируется по записи (доступ на чтение оставим другим приложениям)
                // Opened for read and write with FileShare.Read. Other processes can still read
                // the file but cannot open it for writing, and any open failure returns false.
                return (_lockedProjFile = File.Open(file, FileMode.Open, FileAccess.ReadWrite, FileShare.Read)) != null;
            }
            catch
            {
                return false;
            }
        }

        public static void ProjFileUnlock()
        {
            SharedLog.AddToLog("ProjFileUnlock");

            // With no stored stream there is nothing to close. The log only tells whether a saved
            // project means a lock was expected.
            if(null == _lockedProjFile)
            {
                if((null != ActiveProject) && !String.IsNullOrEmpty(ActiveProject.ProjFilePath) && File.Exists(ActiveProject.ProjFilePath))
                {
                    SharedLog.AddToLogAssertIf("ProjFileUnlock. Файл проекта не был заблокирован, хотя должен был.", true);
                }
                else
                {
                    SharedLog.AddToLog("ProjFileUnlock. Файл проекта не был заблокирован, и не должен был, поскольку нет сохраненного проекта.");
                }
            }
            else
            {
                SharedLog.AddToLog("ProjFileUnlock. Разблокировать файл проекта.");
                // Closing the stream releases the lock, and clearing the field lets ReadOnlyProj
                // and the next ProjFileLock see the unlocked state.
                _lockedProjFile.Close();
                _lockedProjFile = null;
            }
        }

        // ---- фунции работы c файлами ---

        public static bool IsFileLocked(string file)
        {
            // A missing file counts as unlocked, because it would be created on write.
            if(!File.Exists(file)) // испробуют записать в новый файл, т.е. дадут его использовать
                return false;
            FileStream fs = null;
            try
            {
                // Opens with the same mode and sharing as ProjFileLock. A file that another handle
                // holds for writing, or shares for reading only, makes this throw.
                fs = File.Open(file, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
            }
            catch
            {
                return true;
            }

            // если кто-то установил более я строгие параметры блокировки (например, запретил чтение), то сделать ничего не можем
            if(fs == null)
                return true;

            // The probe handle is closed at once, so the check itself leaves no lock.
            fs.Close();
            return false;
        }

        // ---- --------- ---

        /// <summary>
        /// Под заблокированностью нового проекта надо понимать не только наличие файла нового проекта на диске,
        /// но и, когда необходимо, его блокировку со стороны внешних приложений.
        /// </summary>
        /// <param name="pathNew">полный путь к новому проекту</param>
        /// <param name="pathOld">полный путь к текущему проекту</param>
        public static bool IsLockedSource(string pathNew, string pathOld)
        {
            // При лочке того же источника только при ReadOnly-атрибуте файла либо есть блокировка прочитанного источника либо нет, но есть доступ на запись
            if(IsEqualLockedSource(pathNew, pathOld) && !ReadOnlyProj) // активный задачник на (запись)
                return false;

            // A file this process has locked itself would fail the probe, because its own handle
            // only shares reading. The same writable path is therefore reported unlocked before
            // probing.
            return IsFileLocked(pathNew);
        }

        private static bool IsEqualLockedSource(string pathNew, string pathOld)
        {
            // Compares the two path strings ignoring case, without normalizing them, so different
            // spellings of one file count as different sources.
            return string.Compare(pathOld, pathNew, true) == 0;
        }

        private void DeleteSafeFiles(string rootDir, int callIndex)
        {
            // Asks the model safe-file helper to delete each model's safe files under rootDir for
            // the given call index, by model name.
            foreach(nmModelInfo mi in Models)
                nmModelSafeFileInfo.DeleteModelSafeFiles(rootDir, callIndex, mi.Name, true);
        }
    }
}
