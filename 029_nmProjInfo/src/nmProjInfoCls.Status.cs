// Members of nmProjInfoCls that the status panel (035), the project settings (028) and the main window
// (011) call and that no built file holds.
using System;
using System.Collections.Generic;

namespace nmProjInfo
{
    public partial class nmProjInfoCls
    {
        // Remembered parametric study that is no longer valid: the default study is made current.
        public const uint idInvalidParamStudy = uint.MaxValue;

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
