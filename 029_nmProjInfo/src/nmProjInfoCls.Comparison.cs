namespace nmProjInfo
{
#if false // namespaces of another version, which no built file holds and the members built here do not use
    using nmSharedConst.nmConstText.nmProjInfo;
#endif
    
    using System;
    using System.Collections.Generic;
    using nmShared;
    using System.Linq;
#if false // nmProjInfoHelper is a class, not a namespace; the members built here name it in full
    using nmProjInfo.nmProjInfoHelper;
#endif
    using nmSharedConst;
#if false // namespaces of another version, which no built file holds and the members built here do not use
    using nmSharedConst.nmParamInfo;
    using nmSharedConstText.nmUtilityAll;
#endif
    
    /// <summary>
    /// Serializable class that defines a project information.
    /// It includes project name, protocol points, data exchange type,
    /// models of the project, routine tasks, procedure studies,
    /// calculation protocol and statistics.
    /// </summary>
    public partial class nmProjInfoCls : InmSerializeHelperSite, System.Runtime.Serialization.ISerializable
    {
#if false // repeat of nmProjInfoCls.NestedTypes.cs, nmProjInfoCls.Ids.cs
        /// <summary>
        /// Assigns ID in parameters of the shared synchronized task
        /// which are equal to the project's parameters.
        /// </summary>
        public void SynchronizeModels()
        {
            // Оставляем только в последней стадии параметрические исследования с задачами. [5/19/2009]
            SynchRemoveOldParamStage();

            // Get input and output params count of this project.
            int iTaskInputCount = nmTaskParamHelper.GetInputParamsCount(this);
            // Counts are taken once, before any task is synchronized, so the shared task, regular
            // tasks and parametric tasks are all brought to the same input and output counts.
            int iTaskOutputCount = nmTaskParamHelper.GetOutputParamsCount(this);

            // Synchanize data of shared synchronized task.
            SynchronizeTask(SharedSynchronizedTask, iTaskInputCount, iTaskOutputCount, true);

            //synch Tasks
            foreach (nmTaskInfo tTaskInfo in Tasks)
            {
                SynchronizeTask(tTaskInfo, iTaskInputCount, iTaskOutputCount, true);
            }

            //synch parametric tasks
            foreach (nmParametricTask ptParametricTask in ParamStudioTasks)
            {
                SynchronizeTask(ptParametricTask.Task, iTaskInputCount, iTaskOutputCount, true);
            }

            SynchFileParamStringID();

            // Runs last so the profile columns are rebuilt from task parameter lists that the
            // earlier steps have already synchronized.
            SyncParamNamesToTaskProfiles();
        }

        /// <summary>
        /// Renames parameter radar requirements in task profiles,
        /// syncs the parameters by INDEX.
        /// </summary>
        private void SyncParamNamesToTaskProfiles() {
            foreach (nmTaskInfo aTaskInfo in this.Tasks) {
                
                // Maps each parameter ID to its position in the profile's current layout: inputs
                // first, then outputs, then synthetic parameters. With 2 inputs, 1 output and 1
                // synthetic parameter the values are 0 to 3. Dictionary.Add throws on a repeated
                // ID, and this runs outside the try block, so IDs must be unique across all three
                // lists of a task.
                Dictionary<uint, int> paramDict = new Dictionary<uint, int>();
                for (int i = 0; i < aTaskInfo.InParams.Count; i++) {
                    paramDict.Add(aTaskInfo.InParams.Item(i).RefID, paramDict.Count);
                }
                for (int j = 0; j < aTaskInfo.OutParams.Count; j++) {
                    paramDict.Add(aTaskInfo.OutParams.Item(j).RefID, paramDict.Count);
                }
                for (int k = 0; k < aTaskInfo.SyntheticParams.Count; k++) {
                    paramDict.Add(aTaskInfo.SyntheticParams.Item(k).ID, paramDict.Count);
                }

                // The new column order, built from the task's current parameter lists in the same
                // input, output, synthetic order.
                List<uint> ids = new List<uint>();
                ids.AddRange(aTaskInfo.InParams.ToIds());
                ids.AddRange(aTaskInfo.OutParams.ToIds());
                if (aTaskInfo.SyntheticParams != null) {
                    ids.AddRange(aTaskInfo.SyntheticParams.ToIds());
                }

                foreach (ResultGUIProfile profile in aTaskInfo._arrResultGUIProfiles) {
                    if (profile.History.ColumnArr == null) {
                        continue;
                    }
                    List<nmGridColumnInfo> cols = new List<nmGridColumnInfo>();
                    // One list per graph; Graps is read at positions 0 to 5, so each profile needs
                    // at least six graphs.
                    List<List<RadarParam>> newParams = Enumerable.Repeat(0, 6).Select(_ => new List<RadarParam>()).ToList();
                    // Column 0 is kept as it is and parameter columns start at 1, so position p in
                    // paramDict is column p + 1, and the column for ids[i] gets index i + 1.
                    cols.Add(profile.History.ColumnArr[0]);

                    for (int i = 0; i < ids.Count; i++) {
                        try {
                            int columnIndex = i + 1;
                            uint id = ids[i];
                            string displayName = this.ElemGetDisplayName(id, true);
                            int oldIndex;
                            nmGridColumnInfo col;

                            // An ID with no old position gets a new column and an unused radar
                            // entry with no requirement in every graph that has radar parameters.
                            if (!paramDict.TryGetValue(id, out oldIndex)) {
                                col = new nmGridColumnInfo(applyHackIfNmViewer: true);
                                col.Caption = col.Name = displayName;
                                col.Index = col.GridIndex = columnIndex;

                                for (int j = 0; j < newParams.Count; j++) {
                                    List<RadarParam> rp = newParams[j];
                                    List<RadarParam> oldRp = profile.GraphSettings.Graps[j].RadarParams;

                                    // Only graphs that already have radar parameters get an entry;
                                    // graphs with a null or empty list are left untouched when the
                                    // lists are swapped below.
                                    if (oldRp != null && oldRp.Count > 0) {
                                        rp.Add(new RadarParam() {
                                            Name = displayName,
                                            index = i,
                                            bUsed = false,
                                            dRequirement = null,
                                        });
                                    }
                                }
                            } else {
                                int colAdjustedIndex = oldIndex + 1;
                                col = profile.History.ColumnArr[colAdjustedIndex];

                                // The existing column object is reused and renumbered in place;
                                // its name is replaced only when the display name differs.
                                col.Index = columnIndex;
                                col.GridIndex = columnIndex;

                                if (!string.Equals(displayName, col.Name)) {
                                    col.Name = col.Caption = displayName;
                                }

                                for (int j = 0; j < newParams.Count; j++) {
                                    List<RadarParam> rp = newParams[j];
                                    List<RadarParam> oldRp = profile.GraphSettings.Graps[j].RadarParams;

                                    if (oldRp != null && oldRp.Count > 0) {
                                        // Radar parameters are taken by the same position as the
                                        // column, so each non-empty RadarParams list must be in
                                        // paramDict order. The existing object is reused, keeping
                                        // bUsed and dRequirement.
                                        RadarParam tb = oldRp[oldIndex];
                                        tb.Name = displayName;

                                        rp.Add(tb);
                                    }
                                }
                            }

                            cols.Add(col);
                        }
                        catch (Exception e) {
                            AddToLog(
                                "SyncParamNamesToTaskProfiles",
                                e,
                                true
                            );
                            break;
                        }
                    }

                    // The rebuilt array replaces the old one, so columns of parameters no longer
                    // in the task are dropped.
                    profile.History.ColumnArr = cols.ToArray();

                    for (int j = 0; j < newParams.Count; j++) {
                        List<RadarParam> rp = newParams[j];
                        List<RadarParam> oldRp = profile.GraphSettings.Graps[j].RadarParams;
                        if (oldRp != null && oldRp.Count > 0) {
                            profile.GraphSettings.Graps[j].RadarParams = rp;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Grouping of flags indicating differences in projects.
        /// </summary>
        public class ProjectComparisonResult
        {
            public class Pair<T>
            {
                public T Old;
                public T New;

                public Pair(T o, T n) { Old = o; New = n; }
            }
            
            public enum Differences
            {
                None,
                Partial,
                Full
            }
            
            public class DifferencesList<T>
            {
                public Dictionary<uint, Pair<T>> Created = new Dictionary<uint, Pair<T>>();
                public Dictionary<uint, Pair<T>> Deleted = new Dictionary<uint, Pair<T>>();
                public Dictionary<uint, Pair<T>> Changed = new Dictionary<uint, Pair<T>>();
            }
            
            public Differences Difference = Differences.None;
            public DifferencesList<nmModelInfo> Models = new DifferencesList<nmModelInfo>();
            public DifferencesList<nmDataFileInfo> Files = new DifferencesList<nmDataFileInfo>();
            public DifferencesList<nmFileParamInfo> ModelParams = new DifferencesList<nmFileParamInfo>();
            public DifferencesList<nmSyntheticTaskParamInfo> SynParams = new DifferencesList<nmSyntheticTaskParamInfo>();
        }
#endif

        /// <summary>
        /// Checks whether two model sets differ.
        /// </summary>
        public static ProjectComparisonResult HasProjectChanged(nmProjInfoCls projOld, nmProjInfoCls projNew)
        {
            ProjectComparisonResult res = new ProjectComparisonResult();

            // The same instance, or two nulls, counts as no difference.
            if (projOld == projNew) {
                res.Difference = ProjectComparisonResult.Differences.None;
                return res;
            }

            // Exactly one null means everything differs; all lists stay empty in that case.
            if (projOld == null && projNew != null || projNew == null && projOld != null) {
                res.Difference = ProjectComparisonResult.Differences.Full;
                return res;
            }

            var modelsOldDict = nmProjInfoHelper.ModelsToDictionary(projOld.Models);
            var modelsNewDict = nmProjInfoHelper.ModelsToDictionary(projNew.Models);

            foreach (var kvp in modelsOldDict) {
                nmModelInfo aModel = kvp.Value;
                if (!modelsNewDict.ContainsKey(aModel.ID)) {
                    // The old model was deleted.
                    res.Models.Deleted.Add(aModel.ID, new ProjectComparisonResult.Pair<nmModelInfo>(aModel, null));
                }
                else {
                    // The old model was changed.
                    nmModelInfo bModel = modelsNewDict[aModel.ID];
                    // A model counts as changed only when its name differs; other model edits are
                    // not reported here.
                    if (bModel.Name != aModel.Name)
                        res.Models.Changed.Add(aModel.ID, new ProjectComparisonResult.Pair<nmModelInfo>(aModel, bModel));
                }
            }

            // Find new added models.
            foreach (var kvp in modelsNewDict) {
                nmModelInfo aModel = kvp.Value;
                if (!modelsOldDict.ContainsKey(aModel.ID)) {
                    res.Models.Created.Add(aModel.ID, new ProjectComparisonResult.Pair<nmModelInfo>(null, aModel));
                }
            }

            // Input and output files of all models go into one dictionary looked up by file ID, so
            // a file that keeps its ID is matched wherever it sits.
            var filesOldDict = nmProjInfoHelper.GetDataFilesDictionary(projOld,
                bIn: true, bTransfer: true, bOut: true, sort: false);
            var filesNewDict = nmProjInfoHelper.GetDataFilesDictionary(projNew,
                bIn: true, bTransfer: true, bOut: true, sort: false);

            foreach (var kvp in filesOldDict) {
                nmDataFileInfo aFile = kvp.Value;
                if (!filesNewDict.ContainsKey(aFile.ID)) {
                    // The old file was deleted.
                    res.Files.Deleted.Add(aFile.ID, new ProjectComparisonResult.Pair<nmDataFileInfo>(aFile, null));
                } else {
                    // The old file was changed.
                    nmDataFileInfo bFile = filesNewDict[aFile.ID];
                    // Files are compared by Name and RefID only.
                    if (bFile.Name != aFile.Name || bFile.RefID != aFile.RefID)
                    {
                        res.Files.Changed.Add(aFile.ID, new ProjectComparisonResult.Pair<nmDataFileInfo>(aFile, bFile));
                    }

                }
            }

            // Find new added files.
            foreach (var kvp in filesNewDict) {
                nmDataFileInfo aFile = kvp.Value;
                if (!filesOldDict.ContainsKey(aFile.ID)) {
                    res.Files.Created.Add(aFile.ID, new ProjectComparisonResult.Pair<nmDataFileInfo>(null, aFile));
                }
            }

            var filesParamsOldDict = nmProjInfoHelper.GetParamsDictionary(projOld,
                inDatFileParams: true, outDatFileParams: true, outDatFileArrays: true, useRefID: false);
            var filesParamsNewDict = nmProjInfoHelper.GetParamsDictionary(projNew,
                inDatFileParams: true, outDatFileParams: true, outDatFileArrays: true, useRefID: false);

            foreach (var kvp in filesParamsOldDict) {
                nmFileParamInfo aFileParam = kvp.Value;
                if (!filesParamsNewDict.ContainsKey(aFileParam.ID)) {
                    // The old parameter was deleted.
                    res.ModelParams.Deleted.Add(
                        aFileParam.ID,
                        new ProjectComparisonResult.Pair<nmFileParamInfo>(aFileParam, null)
                    );
                } else {
                    // The old parameter was changed.
                    nmFileParamInfo bFileParam = filesParamsNewDict[aFileParam.ID];
                    // Format must be set on both parameters, since Precision is read without a
                    // null check.
                    if (bFileParam.Name != aFileParam.Name
                        || bFileParam.RefID != aFileParam.RefID
                        || bFileParam.Type != aFileParam.Type
                        || bFileParam.Format.Precision != aFileParam.Format.Precision)
                    {
                        res.ModelParams.Changed.Add(
                            aFileParam.ID,
                            new ProjectComparisonResult.Pair<nmFileParamInfo>(aFileParam, bFileParam)
                        );
                    }
                }
            }

            // Find new added parameters.
            foreach (var kvp in filesParamsNewDict) {
                nmFileParamInfo aFileParam = kvp.Value;
                if (!filesParamsOldDict.ContainsKey(aFileParam.ID)) {
                    res.ModelParams.Created.Add(
                        aFileParam.ID,
                        new ProjectComparisonResult.Pair<nmFileParamInfo>(null, aFileParam)
                    );
                }
            }

            // Synthetic parameters are compared only for the shared synchronized task, by Name and
            // Formula; both projects need that task with a SyntheticParams list.
            var synParamsOldDict = projOld.SharedSynchronizedTask.SyntheticParams.ToDictionary();
            var synParamsNewDict = projNew.SharedSynchronizedTask.SyntheticParams.ToDictionary();

            foreach (var kvp in synParamsOldDict) {
                nmSyntheticTaskParamInfo aParam = kvp.Value;
                if (!synParamsNewDict.ContainsKey(aParam.ID)) {
                    // The old parameter was deleted.
                    res.SynParams.Deleted.Add(
                        aParam.ID,
                        new ProjectComparisonResult.Pair<nmSyntheticTaskParamInfo>(aParam, null)
                    );
                } else {
                    // The old parameter was changed.
                    nmSyntheticTaskParamInfo bParam = synParamsNewDict[aParam.ID];
                    if (bParam.Name != aParam.Name || bParam.Formula != aParam.Formula)
                        res.SynParams.Changed.Add(
                            aParam.ID,
                            new ProjectComparisonResult.Pair<nmSyntheticTaskParamInfo>(aParam, bParam)
                        );
                }
            }

            // Find new added parameters.
            foreach (var kvp in synParamsNewDict) {
                nmSyntheticTaskParamInfo aParam = kvp.Value;
                if (!synParamsOldDict.ContainsKey(aParam.ID)) {
                    res.SynParams.Created.Add(
                        aParam.ID,
                        new ProjectComparisonResult.Pair<nmSyntheticTaskParamInfo>(null, aParam)
                    );
                }
            }

            // Only model, file and model-parameter differences set Partial; SynParams is filled
            // but does not change Difference, so callers needing synthetic changes must check
            // SynParams themselves. Full is set only when exactly one project is null.
            if (res.Models.Created.Count > 0
                || res.Models.Changed.Count > 0
                || res.Models.Deleted.Count > 0
                || res.Files.Created.Count > 0
                || res.Files.Changed.Count > 0
                || res.Files.Deleted.Count > 0
                || res.ModelParams.Created.Count > 0
                || res.ModelParams.Changed.Count > 0
                || res.ModelParams.Deleted.Count > 0)
            {
                res.Difference = ProjectComparisonResult.Differences.Partial;
            }

            return res;
        }
        /// <summary>
        /// This project is treated as the new version and projOld as the old one.
        /// </summary>
        public ProjectComparisonResult HasProjectChanged(nmProjInfoCls projOld)
        {
            return HasProjectChanged(projOld, this);
        }

#if false // repeat of nmProjInfoCls.Ids.cs, nmProjInfoCls.ElemIndexes.cs
        /// <summary>
        /// Checks that nmIndexes match for nmProjInfoElemType enum.
        /// </summary>
        /// <param name="nmpiiIndex">nmIndexes structure</param>
        /// <returns>True or false.</returns>
        public bool CheckIndexArr(nmProjInfoElemIndex nmpiiIndex)
        {
            // Only the length of Indexes is checked, not the values, so indexers below can still
            // throw on an out-of-range position. Callers should pass the three-slot arrays
            // IdToIndex produces, since IdFromIndex and ElemFromIndex read Indexes[1] for
            // file-level types and Indexes[2] for synthetic parameters.
            switch (nmpiiIndex.Type) {
                case nmProjInfoElemType.Unknown:
                case nmProjInfoElemType.Proj:
                    return true;
                case nmProjInfoElemType.Model:
                case nmProjInfoElemType.Task:
                case nmProjInfoElemType.Parametric:
                    return nmpiiIndex.Indexes != null && nmpiiIndex.Indexes.Length >= 1;
                case nmProjInfoElemType.ModelFileIn:
                case nmProjInfoElemType.ModelFileOut:
                case nmProjInfoElemType.TaskSyntheticParam:
                case nmProjInfoElemType.ModelFileSafe:
                    return nmpiiIndex.Indexes != null && nmpiiIndex.Indexes.Length >= 1;
                case nmProjInfoElemType.ModelFileInRefPoint:
                case nmProjInfoElemType.ModelFileInParam:
                case nmProjInfoElemType.ModelFileOutParam:
                case nmProjInfoElemType.ModelFileOutRefPoint:
                case nmProjInfoElemType.ModelFileOutArray:
                    return nmpiiIndex.Indexes != null && nmpiiIndex.Indexes.Length >= 3;
                // Any type not listed is logged and rejected.
                default:
                    AddToLog("Не реализовано для этого типа из перечисления nmProjInfoElemType!", false, null);
                    return false;
            }
        }

        /// <summary>
        /// Gets IDs of an element with specified uiID in the project.
        /// </summary>
        /// <param name="uiID">Unique element ID.</param>
        /// <returns>nmIndexes structure or null in case of failure.</returns>
        public nmProjInfoElemIndex IdToIndex(uint uiID)
        {
            // Search order is shared synthetic parameters, then each model with its input files,
            // output files and safe files, then tasks, then parametric tasks. The first match
            // wins, so a repeated ID resolves to the earliest element in this order.
            nmProjInfoElemIndex res = new nmProjInfoElemIndex();

            // IDs that IdCheckBounds rejects return the empty result without searching.
            if (!IdCheckBounds(uiID))
                return res;

            // One array is reused for the whole search and becomes res.Indexes on a match; unused
            // slots hold -1. For example, model 3 gives [3, -1, -1] and parameter 5 of its input
            // file 1 gives [3, 1, 5].
            int[] aIndices = new int[3];
            for (int i = 0; i < 3; i++)
                aIndices[i] = -1;

            // Check SharedSynchronizedTask Params
            if (SharedSynchronizedTask.SyntheticParams != null) {
                for (int i = 0; i < SharedSynchronizedTask.SyntheticParams.Count; i++) {
                    if (uiID == SharedSynchronizedTask.SyntheticParams.Item(i).ID) {
                        res.Type = nmProjInfoElemType.TaskSyntheticParam;
                        aIndices[0] = i;
                        // Slots 1 and 2 stay -1 for the shared task, so ElemFromIndex sees
                        // Indexes[1] < 0 and reads slot 0 as the parameter position.
                        aIndices[1] = aIndices[2] = -1;
                        res.Indexes = aIndices;
                        return res;
                    }
                }
            }

            for (int i = 0; i < Models.Count; i++) {
                
                nmModelInfo aModel = Models[i];
                aIndices[0] = i;
                // Reset needed because the previous model's files left values in slots 1 and 2.
                aIndices[1] = aIndices[2] = -1;

                // Check model name.
                if (uiID == aModel.ID) {
                    res.Type = nmProjInfoElemType.Model;
                    res.Indexes = aIndices;
                    return res;
                }

                for (int j = 0; j < aModel.InFiles.Count; j++) {
                    
                    nmDataFileInfo aDataFile = aModel.InFiles[j];
                    aIndices[1] = j;
                    // Clears slot 2 left by the previous file's parameters or reference points.
                    aIndices[2] = -1;

                    // Check input file name.
                    if (uiID == aDataFile.ID) {
                        res.Type = nmProjInfoElemType.ModelFileIn;
                        res.Indexes = aIndices;
                        return res;
                    }

                    // Check input file parameters.
                    for (int k = 0; k < aDataFile.Params.Count; k++) {
                        aIndices[2] = k;

                        if (uiID == aDataFile.Params[k].ID) {
                            res.Type = nmProjInfoElemType.ModelFileInParam;
                            res.Indexes = aIndices;
                            return res;
                        }
                    }

                    for (int k = 0; k < aDataFile.RefPoints.Count; k++) {
                        aIndices[2] = k;

                        if (uiID == aDataFile.RefPoints.Item(k).ID) {
                            res.Type = nmProjInfoElemType.ModelFileInRefPoint;
                            res.Indexes = aIndices;
                            return res;
                        }
                    }
                }

                for (int j = 0; j < aModel.OutFiles.Count; j++) {

                    nmDataFileInfo aDataFile = aModel.OutFiles[j];
                    aIndices[1] = j;
                    aIndices[2] = -1;
                    // Check output file name.
                    if (uiID == aDataFile.ID) {
                        res.Type = nmProjInfoElemType.ModelFileOut;
                        res.Indexes = aIndices;
                        return res;
                    }
                    
                    // Check output file parameters.
                    for (int k = 0; k < aDataFile.Params.Count; k++) {
                        aIndices[2] = k;

                        if (uiID == aDataFile.Params[k].ID) {
                            res.Type = nmProjInfoElemType.ModelFileOutParam;
                            res.Indexes = aIndices;
                            return res;
                        }
                    }
                    // Check output file params arrays.
                    var arrays = aDataFile.Arrays.ToArray();
                    // Arrays are addressed by position in enumeration order, with Key holding the
                    // ID; IdFromIndex and ElemFromIndex enumerate the same way, so a position
                    // stays valid only while Arrays is unchanged.
                    for (int k = 0; k < arrays.Length; k++) {
                        aIndices[2] = k;

                        if (uiID == arrays[k].Key) {
                            res.Type = nmProjInfoElemType.ModelFileOutArray;
                            res.Indexes = aIndices;
                            return res;
                        }
                    }
                    // Check output reference points.
                    for (int k = 0; k < aDataFile.RefPoints.Count; k++) {
                        aIndices[2] = k;

                        if (uiID == aDataFile.RefPoints.Item(k).ID) {
                            res.Type = nmProjInfoElemType.ModelFileOutRefPoint;
                            res.Indexes = aIndices;
                            return res;
                        }
                    }
                }

                if (aModel.SafeFiles != null) {
                    for (int k = 0; k < aModel.SafeFiles.Length; k++) {
                        // Safe files use slot 1 like data files, with slot 2 at -1.
                        aIndices[1] = k;
                        aIndices[2] = -1;

                        // Check safe file.
                        if (uiID == aModel.SafeFiles[k].ID) {
                            res.Type = nmProjInfoElemType.ModelFileSafe;
                            res.Indexes = aIndices;
                            return res;
                        }
                    }
                }
            }

            for (int i = 0; i < Tasks.Count; i++) {
                nmTaskInfo aTaskInfo = Tasks[i];
                aIndices[0] = i;

                if (uiID == aTaskInfo.ID) {
                    aIndices[1] = aIndices[2] = -1;
                    res.Type = nmProjInfoElemType.Task;
                    res.Indexes = aIndices;
                    return res;
                }

                for (int j = 0; j < aTaskInfo.SyntheticParams.Count; j++) {
                    nmSyntheticTaskParamInfo aSynParam = aTaskInfo.SyntheticParams.Item(j);

                    if (uiID == aSynParam.ID) {
                        aIndices[1] = j;
                        // Slot 2 set to 0 marks a regular task; ElemFromIndex reads it to choose
                        // Tasks over ParamStudioTasks.
                        aIndices[2] = 0;
                        res.Type = nmProjInfoElemType.TaskSyntheticParam;
                        res.Indexes = aIndices;
                        return res;
                    }
                }
            }

            for (int i = 0; i < ParamStudioTasks.Count; i++) {
                nmParametricTask aPTask = ParamStudioTasks[i];
                aIndices[0] = i;

                if (uiID == aPTask.ID) {
                    aIndices[1] = aIndices[2] = -1;
                    res.Type = nmProjInfoElemType.Parametric;
                    res.Indexes = aIndices;
                    return res;
                }

                for (int j = 0; j < aPTask.Task.SyntheticParams.Count; j++) {
                    nmSyntheticTaskParamInfo aSynParam = aPTask.Task.SyntheticParams.Item(j);

                    if (uiID == aSynParam.ID) {
                        aIndices[1] = j;
                        // Slot 2 set to 1 marks a parametric task, so [4, 2, 1] means synthetic
                        // parameter 2 of ParamStudioTasks[4].Task.
                        aIndices[2] = 1;
                        res.Type = nmProjInfoElemType.TaskSyntheticParam;
                        res.Indexes = aIndices;
                        return res;
                    }
                }
            }

            // When nothing matches, res is returned as constructed, with no indexes set.
            return res;
        }

        /// <summary>
        /// Does the same as IdToIndex overloaded method but uses object ID instead of uint.
        /// </summary>
        public nmProjInfoElemIndex IdToIndex(object objID)
        {
            // Convert.ToUInt32 returns 0 for null and throws for negative values, values above the
            // uint range and non-numeric strings.
            return IdToIndex(Convert.ToUInt32(objID));
        }

        /// <summary>
        /// Returns an ID of the specified element.
        /// </summary>
        /// <param name="nmpiiIndex">nmIndexes structure with element index.</param>
        /// <returns>Unique Id for an element with specified index.</returns>
        public uint IdFromIndex(nmProjInfoElemIndex nmpiiIndex)
        {
            // Zero is returned for an invalid index and for Unknown or Proj, so it also means not
            // found.
            if (!CheckIndexArr(nmpiiIndex))
            {
                AddToLogAssert("Ошибка во входном параметре метода IdFromIndex! Несоответствие между количеством элементов массива индексов и типом элемента!");
                return 0;
            }

            uint uiRes = 0;

            nmModelInfo aMInfo = null;
            nmDataFileInfo aDFile = null;
            nmFileParamInfo aFParam = null;

            nmTaskInfo aTInfo = null;
            nmParametricTask aPTask = null;

            switch (nmpiiIndex.Type)
            {
                case nmProjInfoElemType.Task:
                    {
                        aTInfo = Tasks[nmpiiIndex.Indexes[0]];
                        if (aTInfo != null)
                            uiRes = aTInfo.ID;
                        break;
                    }

                case nmProjInfoElemType.TaskSyntheticParam:
                    {
                        // Goes through ElemFromIndex so the three-way decoding of synthetic
                        // parameter positions stays in one place.
                        object aObj = ElemFromIndex(nmpiiIndex);
                        if (aObj != null && aObj is nmSyntheticTaskParamInfo)
                        {
                            uiRes = ((nmSyntheticTaskParamInfo)aObj).ID;
                        }
                        break;
                    }

                case nmProjInfoElemType.Model:
                    {
                        aMInfo = Models[nmpiiIndex.Indexes[0]];
                        if (aMInfo != null)
                            uiRes = aMInfo.ID;
                        break;
                    }

                case nmProjInfoElemType.ModelFileIn:
                    {
                        aMInfo = Models[nmpiiIndex.Indexes[0]];
                        if (aMInfo != null)
                            aDFile = aMInfo.InFiles[nmpiiIndex.Indexes[1]];
                        if (aDFile != null)
                            uiRes = aDFile.ID;
                        break;
                    }

                case nmProjInfoElemType.ModelFileOut:
                    {
                        aMInfo = Models[nmpiiIndex.Indexes[0]];
                        if (aMInfo != null)
                            aDFile = aMInfo.OutFiles[nmpiiIndex.Indexes[1]];
                        if (aDFile != null)
                            uiRes = aDFile.ID;
                        break;
                    }

                case nmProjInfoElemType.ModelFileSafe:
                    {
                        aMInfo = Models[nmpiiIndex.Indexes[0]];
                        if (aMInfo != null)
                        {
                            nmModelSafeFileInfo aSFile = aMInfo.SafeFiles[nmpiiIndex.Indexes[1]];
                            if (aSFile != null)
                                uiRes = aSFile.ID;
                        }
                        break;
                    }

                case nmProjInfoElemType.ModelFileInParam:
                {
                    aMInfo = Models[nmpiiIndex.Indexes[0]];
                    if (aMInfo != null)
                        aDFile = aMInfo.InFiles[nmpiiIndex.Indexes[1]];
                    if (aDFile != null)
                        aFParam = aDFile.Params[nmpiiIndex.Indexes[2]];
                    if (aFParam != null)
                        uiRes = aFParam.ID;
                    break;
                }
                    
                case nmProjInfoElemType.ModelFileOutParam:
                case nmProjInfoElemType.ModelFileOutArray:
                {
                    aMInfo = Models[nmpiiIndex.Indexes[0]];
                    if (aMInfo != null)
                        aDFile = aMInfo.OutFiles[nmpiiIndex.Indexes[1]];
                    if (aDFile == null) break;
                    if (nmProjInfoElemType.ModelFileOutParam == nmpiiIndex.Type) {
                        aFParam = aDFile.Params[nmpiiIndex.Indexes[2]];
                        if (aFParam != null)
                            uiRes = aFParam.ID;
                            
                    } else {
                        var arrs = aDFile.Arrays.ToArray();
                        int i = nmpiiIndex.Indexes[2];
                        // A position outside Arrays returns 0 instead of throwing.
                        if (arrs.Length <= i || i < 0) break;
                        uiRes = arrs[i].Key;
                    }

                    break;
                }
                    

                case nmProjInfoElemType.Parametric:
                {
                    aPTask = ParamStudioTasks[nmpiiIndex.Indexes[0]];
                    if (aPTask != null)
                        uiRes = aPTask.ID;
                    break;
                }

                case nmProjInfoElemType.Unknown:
                case nmProjInfoElemType.Proj:
                    break;

                default:
                    AddToLogAssert("Не реализовано для этого типа из перечисления nmProjInfoElemType!");
                    break;
            }

            return uiRes;
        }

        /// <summary>
        /// Gets element type by element's ID.
        /// </summary>
        public nmProjInfoElemType IdToElemType(uint uiID)
        {
            return IdToIndex(uiID).Type;
        }

        public uint IdFromString(string stringID)
        {
            uint prInd;
            // A string that parses as a uint is taken as the ID itself, so a string ID made only
            // of digits is never looked up by name. "0" yields 0, the same value as not found.
            if (uint.TryParse(stringID, out prInd))
            {
                return prInd;
            }

            // _stringIDStorage should map IDs to string IDs one to one; if several IDs share the
            // string, the first is returned and an assert is logged.
            var res = new List<uint>(
                from r in _stringIDStorage where r.Value == stringID select r.Key
            );
            if (res.Count > 0)
            {
                AddToLogAssertIf("IdToElemType. Найдено более одного элемента для stringID: \"" + stringID + "\" в списке _stringIDStorage. Должно быть один к одному.", 
                    res.Count > 1);
                return res[0];
            }

            // The shared task's synthetic parameters are tried next; task synthetic parameters are
            // searched only after an assert is logged.
            foreach (nmSyntheticTaskParamInfo spr in SharedSynchronizedTask.SyntheticParams) {
                if (spr.StringID == stringID) return spr.ID;
            }

            // The string ID is not found.
            AddToLogAssert("IdToElemType. stringID не найден, где положено: \"" + stringID + "\". Попробуем найти по-старому в списке синтетиков задач.");
            foreach (var t in Tasks) {
                var task = (nmTaskInfo)t;
                foreach (nmSyntheticTaskParamInfo spr in task.SyntheticParams) {
                    if (spr.StringID == stringID) return spr.ID;
                }
            }

            // Zero means the string ID was not found anywhere.
            return 0;
        }

        /// <summary>
        /// Gets element type by element's ID.
        /// </summary>
        public nmProjInfoElemType IdToElemType(object objID)
        {
            // An unresolved string becomes 0 and is then looked up as ID 0.
            if (objID is string)
            {
                objID = IdFromString((string)objID);
            }
            return IdToElemType(Convert.ToUInt32(objID));
        }

        /// <summary>
        /// Method returns an element by the specified index.
        /// </summary>
        public object ElemFromIndex(nmProjInfoElemIndex nmpiiIndex)
        {
            if (!CheckIndexArr(nmpiiIndex))
            {
                AddToLogAssert("Ошибка во входном параметре метода ElemFromIndex! Несоответствие между количеством элементов массива индексов и типом элемента!");
                return null;
            }

            object objRes = null;

            nmModelInfo aMInfo = null;
            nmDataFileInfo aDFile = null;
            nmTaskInfo aTInfo = null;

            switch (nmpiiIndex.Type)
            {
                case nmProjInfoElemType.Task: objRes = Tasks[nmpiiIndex.Indexes[0]]; break;
                
                case nmProjInfoElemType.TaskSyntheticParam:
                {
                    int ind;

                    // Synthetic parameters use a three-slot code set by IdToIndex: [i, -1, -1] is
                    // parameter i of SharedSynchronizedTask, [t, j, 0] is parameter j of Tasks[t],
                    // and [t, j, 1] is parameter j of ParamStudioTasks[t].Task. For example,
                    // parameter 2 of parametric task 4 is [4, 2, 1].
                    if (nmpiiIndex.Indexes[1] < 0) {
                        aTInfo = SharedSynchronizedTask;
                        ind = nmpiiIndex.Indexes[0];
                    }
                    else {
                        int taskIndex = nmpiiIndex.Indexes[0];
                        aTInfo = nmpiiIndex.Indexes[2] == 0 ? Tasks[taskIndex] : ParamStudioTasks[taskIndex].Task;
                        ind = nmpiiIndex.Indexes[1];
                    }

                    if (aTInfo != null && aTInfo.SyntheticParams != null) {
                        // Returns directly; the position must be valid for the chosen task's
                        // SyntheticParams.
                        return aTInfo.SyntheticParams.Item(ind);
                    }
                    break;
                }
                
                case nmProjInfoElemType.Model: objRes = Models[nmpiiIndex.Indexes[0]]; break;

                case nmProjInfoElemType.ModelFileIn:
                {
                    aMInfo = Models[nmpiiIndex.Indexes[0]];
                    if (aMInfo != null)
                        objRes = aMInfo.InFiles[nmpiiIndex.Indexes[1]];
                    break;
                }

                case nmProjInfoElemType.ModelFileOut:
                {
                    aMInfo = Models[nmpiiIndex.Indexes[0]];
                    if (aMInfo != null)
                        objRes = aMInfo.OutFiles[nmpiiIndex.Indexes[1]];
                    break;
                }

                case nmProjInfoElemType.ModelFileSafe: {
                    aMInfo = Models[nmpiiIndex.Indexes[0]];
                    if (aMInfo != null)
                        objRes = aMInfo.SafeFiles[nmpiiIndex.Indexes[1]];
                    break;
                }

                case nmProjInfoElemType.ModelFileInParam:
                {
                    aMInfo = Models[nmpiiIndex.Indexes[0]];
                    if (aMInfo != null)
                        aDFile = aMInfo.InFiles[nmpiiIndex.Indexes[1]];
                    if (aDFile != null)
                        objRes = aDFile.Params[nmpiiIndex.Indexes[2]];
                    break;
                }
                    
                case nmProjInfoElemType.ModelFileOutParam:
                case nmProjInfoElemType.ModelFileOutArray:
                {
                    aMInfo = Models[nmpiiIndex.Indexes[0]];
                    if (aMInfo != null)
                        aDFile = aMInfo.OutFiles[nmpiiIndex.Indexes[1]];
                    if (aDFile == null) break;
                    int i = nmpiiIndex.Indexes[2];

                    // For ModelFileOutArray the array's Value is returned, not its ID; the
                    // position is not range-checked here, so it must lie within Arrays.
                    objRes = nmProjInfoElemType.ModelFileOutParam != nmpiiIndex.Type
                        ? aDFile.Arrays.ToArray()[i].Value
                        : (object)aDFile.Params[i];
                    break;
                }
                
                case nmProjInfoElemType.Parametric:
                    objRes = ParamStudioTasks[nmpiiIndex.Indexes[0]];
                    break;

                case nmProjInfoElemType.Unknown:
                case nmProjInfoElemType.Proj:
                    break;

                default:
                    AddToLogAssert("Не реализовано для этого типа из перечисления nmProjInfoElemType!");
                    break;
            }

            return objRes;
        }

        /// <summary>
        /// Function that use IdToIndex to get nmpiiIndex and then use
        /// ElemFromIndex function to get element from the project.
        /// </summary>
        public object ElemFromID(uint uiID)
        {
            return ElemFromIndex(IdToIndex(uiID));
        }

        public object ElemFromID(object objID)
        {
            return ElemFromID(Convert.ToUInt32(objID));
        }

        /// <summary>
        /// Gets a project model by element index presented in nmpiiIndex structure.
        /// </summary>
        /// <returns>Model info.</returns>
        public nmModelInfo ModelFromIndex(nmProjInfoElemIndex nmpiiIndex)
        {
            // A null index, or one without indexes, gives -1 for the model position.
            int modelIndex = nmpiiIndex != null && nmpiiIndex.Indexes != null && nmpiiIndex.Indexes.Length != 0 ? 
                nmpiiIndex.Indexes[0] : -1;

            if (!Models.CheckBounds(modelIndex)) {
                return null;
            }
            return Models[modelIndex];
        }

        public nmDataFileInfo DataFileFromIndex(nmProjInfoElemIndex nmpiiIndex)
        {
            nmModelInfo aFModel = ModelFromIndex(nmpiiIndex);
            // Slot 1 holds the file position; nmpiiIndex is non-null here because a model was
            // found through it.
            if (aFModel == null || nmpiiIndex.Indexes.Length < 2) {
                return null;
            }

            bool isInFile;
            switch (nmpiiIndex.Type)
            {
                case nmProjInfoElemType.ModelFileIn:
                case nmProjInfoElemType.ModelFileInParam: 
                    isInFile = true;
                    break;
                case nmProjInfoElemType.ModelFileOut:
                case nmProjInfoElemType.ModelFileOutParam:
                case nmProjInfoElemType.ModelFileOutArray:
                    isInFile = false;
                    break;
                // Reference points and all other types, including safe files, are not resolved to
                // a data file.
                case nmProjInfoElemType.ModelFileInRefPoint:
                    return null;
                default:
                    return null;
            }

            int index = nmpiiIndex.Indexes[1];

            // Bounds are checked against the list matching the type, so an input position is never
            // used on OutFiles.
            if (isInFile && !aFModel.InFiles.CheckBounds(index) || !isInFile && !aFModel.OutFiles.CheckBounds(index)) {
                return null;
            }

            return isInFile ? aFModel.InFiles[index] : aFModel.OutFiles[index];
        }

        /// <summary>
        /// Does the project included at least one calculated point?
        /// </summary>
        public static bool IsAnyPointPresentInProtocol(nmProjInfoCls nmProj)
        {
            if (nmProj == null) {
                return false;
            }

            // Checks the main protocol and each task's protocol; the parametric study protocol is
            // not consulted.
            if (nmProj.CalcProtocol.Count > 0) return true;

            // Если в протоколе основных режимов расчета нет точек,
            // проверяем на наличие в протоколах задач. [3/2/2009]
            for (int i = 0; i < nmProj.Tasks.Count; i++)
            {
                if (nmProj.Tasks[i].CalcProtocol.Count > 0)
                    return true;
            }

            return false;
        }

        public void ClearProtocols() {
            CrashInfoSettings.InfoList.Clear();
            
            CalcProtocol.Clear();
            CalcProtocolFilter = new nmFilter();

            ParamStudioProtocol.Clear();
            
            foreach (nmParametricTask task in ParamStudioTasks) {
                task.ClearCalcResults(null);
            }
            ParamStudioProtocolFilter = new nmFilter();
            
            foreach (nmTaskInfo t in Tasks) {
                t.ClearCalcResults(null);
            }

            
            nmModelSafeFileInfo.DeleteWorkSafeFiles();

            CalcStatistics.Clear();
            this._mapParametricStudyAllPoints.Clear();

            ProjTmpInfoClear();

            CurrentPoint = null;
            Tasks.bFullUpdate = true;
        }

        /// <summary>
        /// Method returns source transfer model name.
        /// </summary>
        public string GetSrcTransferModelName(uint id)
        {
            nmModelInfo m = IdToModel(id);

            // An ID that does not resolve to a model gives the not-selected text rather than null.
            if (m == null) {
                return nmSharedConst.nmParamNameConst.csNotSelected;
            } else {
                return m.Name;
            }
        }
#endif
    }
}
