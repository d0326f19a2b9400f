// Members of nmParametricTask: the task (parameters and their types) of the study and the recalculation
// of its protocol.
using System;

namespace nmProjInfo
{
    public partial class nmParametricTask
    {
        // The study's copy of the project's shared task: the types and limits of its parameters.
        public nmTaskInfo Task;

        /// <summary>
        /// Computes the dependent (formula) inputs of every point of the study's protocol from the
        /// point's other inputs.
        /// </summary>
        public void CalcDependents(nmProjInfoCls proj)
        {
            if (Task == null) return;
            foreach (nmProtocolPoint point in ParamStudioProtocol)
            {
                if (point.InParams == null) continue;
                double[] arrIn = new double[point.InParams.Length];
                for (int i = 0; i < arrIn.Length; i++)
                    arrIn[i] = nmConverterToDouble(point.InParams[i]);
                foreach (nmInTaskParamInfo p in Task.InParams)
                {
                    if (p.Type != nmInTaskParamType.Dependent) continue;
                    int idx = nmTaskParamHelper.GetInputParamProjectIndexByInputParamTaskIndex(proj, p.RefID);
                    double result;
                    if (idx >= 0 && idx < point.InParams.Length && nmTaskParamHelper.CalcFormula(proj, Task, p, arrIn, out result, false))
                    {
                        point.InParams[idx] = result;
                        arrIn[idx] = result;
                    }
                }
            }
        }

        public void RecalcSyntethics(nmProjInfoCls proj)
        {
            if (Task == null) return;
            foreach (nmProtocolPoint point in ParamStudioProtocol)
                nmTaskParamHelper.CalcTaskSyntheticParamsInPlace(proj, Task, point, false, false, true);
        }

        /// <summary>
        /// Clears the calculated outputs of the study's points; the planned inputs stay.
        /// </summary>
        public void ClearCalcResults(nmProjInfoCls proj)
        {
            foreach (nmProtocolPoint point in ParamStudioProtocol)
            {
                if (point.OutParams != null) point.OutParams = new object[point.OutParams.Length];
                if (point.SyntheticParams != null) point.SyntheticParams = new object[point.SyntheticParams.Length];
            }
            LastCalcTime = TimeSpan.Zero;
        }

        private static double nmConverterToDouble(object o)
        {
            double d;
            return nmShared.nmConverter.CanConvertToDouble(o, out d) ? d : double.NaN;
        }
    }
}
