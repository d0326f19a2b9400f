// Members of nmProjInfoCls that the status panel (035), the project settings (028) and the main window
// (011) call and that no built file holds. HasProjectChanged follows the left-out nmProjInfoCls.4.cs,
// written against the ProjectComparisonResult of nmProjInfoCls.13.cs and the built nmProjInfoHelper.
using System;
using System.Collections.Generic;

namespace nmProjInfo
{
    public partial class nmProjInfoCls
    {
        // Remembered parametric study that is no longer valid: the default study is made current.
        public const uint idInvalidParamStudy = uint.MaxValue;

        /// <summary>
        /// Compares the models, files, model parameters and synthetic parameters of projOld (the old
        /// version) with this project (the new one). The same instance is no difference, a null projOld
        /// a full one; created, deleted or changed models, files or model parameters make it Partial.
        /// </summary>
        public ProjectComparisonResult HasProjectChanged(nmProjInfoCls projOld)
        {
            ProjectComparisonResult res = new ProjectComparisonResult();
            if (projOld == this)
                return res;
            if (projOld == null)
            {
                res.Difference = ProjectComparisonResult.Differences.Full;
                return res;
            }
            CompareElements(nmProjInfoHelper.ModelsToDictionary(projOld.Models), nmProjInfoHelper.ModelsToDictionary(Models),
                res.Models.Created, res.Models.Deleted, res.Models.Changed, (a, b) => a.Name != b.Name);
            CompareElements(nmProjInfoHelper.GetDataFilesDictionary(projOld, true, false, true, false), nmProjInfoHelper.GetDataFilesDictionary(this, true, false, true, false),
                res.Files.Created, res.Files.Deleted, res.Files.Changed, (a, b) => a.Name != b.Name || a.RefID != b.RefID);
            CompareElements(nmProjInfoHelper.GetParamsDictionary(projOld, true, false, true, false, null, false), nmProjInfoHelper.GetParamsDictionary(this, true, false, true, false, null, false),
                res.ModelParams.Created, res.ModelParams.Deleted, res.ModelParams.Changed,
                (a, b) => a.Name != b.Name || a.RefID != b.RefID || a.Type != b.Type || a.Format.Precision != b.Format.Precision);
            CompareElements(projOld.SharedSynchronizedTask.SyntheticParams.ToDictionary(), SharedSynchronizedTask.SyntheticParams.ToDictionary(),
                res.SynParams.Created, res.SynParams.Deleted, res.SynParams.Changed, (a, b) => a.Name != b.Name || a.Formula != b.Formula);
            // Synthetic parameters are listed but do not change Difference.
            if (res.Models.Created.Count > 0 || res.Models.Changed.Count > 0 || res.Models.Deleted.Count > 0
                || res.Files.Created.Count > 0 || res.Files.Changed.Count > 0 || res.Files.Deleted.Count > 0
                || res.ModelParams.Created.Count > 0 || res.ModelParams.Changed.Count > 0 || res.ModelParams.Deleted.Count > 0)
                res.Difference = ProjectComparisonResult.Differences.Partial;
            return res;
        }

        static void CompareElements<T>(Dictionary<uint, T> dictOld, Dictionary<uint, T> dictNew,
            Dictionary<uint, ProjectComparisonResult.Pair<T>> created, Dictionary<uint, ProjectComparisonResult.Pair<T>> deleted,
            Dictionary<uint, ProjectComparisonResult.Pair<T>> changed, Func<T, T, bool> differs) where T : class
        {
            foreach (KeyValuePair<uint, T> kvp in dictOld)
            {
                T b;
                if (!dictNew.TryGetValue(kvp.Key, out b))
                    deleted.Add(kvp.Key, new ProjectComparisonResult.Pair<T>(kvp.Value, null));
                else if (differs(kvp.Value, b))
                    changed.Add(kvp.Key, new ProjectComparisonResult.Pair<T>(kvp.Value, b));
            }
            foreach (KeyValuePair<uint, T> kvp in dictNew)
                if (!dictOld.ContainsKey(kvp.Key))
                    created.Add(kvp.Key, new ProjectComparisonResult.Pair<T>(null, kvp.Value));
        }

        /// <summary>
        /// The values of a protocol point by element ID: the input and output parameters in the order of
        /// nmProjInfoHelper.GetParams, the synthetic parameters in the order of the task's (null: the
        /// shared synchronized task's) synthetic parameters.
        /// </summary>
        public Dictionary<uint, object> ProtocolPointToCachedValues(nmProtocolPoint point, nmTaskInfo task)
        {
            Dictionary<uint, object> values = new Dictionary<uint, object>();
            if (point == null)
                return values;
            nmFileParamInfoCln inParams = nmProjInfoHelper.GetParams(this, true, false, false, false, null, false);
            nmFileParamInfoCln outParams = nmProjInfoHelper.GetParams(this, false, false, true, false, null, false);
            for (int i = 0; point.InParams != null && i < point.InParams.Length && i < inParams.Count; i++)
                values[inParams[i].ID] = point.InParams[i];
            for (int i = 0; point.OutParams != null && i < point.OutParams.Length && i < outParams.Count; i++)
                values[outParams[i].ID] = point.OutParams[i];
            nmTaskInfo t = task ?? SharedSynchronizedTask;
            for (int i = 0; t != null && t.SyntheticParams != null && point.SyntheticParams != null && i < point.SyntheticParams.Length && i < t.SyntheticParams.Count; i++)
                values[t.SyntheticParams.Item(i).ID] = point.SyntheticParams[i];
            return values;
        }
    }
}
