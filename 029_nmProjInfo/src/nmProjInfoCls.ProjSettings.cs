// Members of nmProjInfoCls that nmProjSettings calls.
using System;
using System.Collections.Generic;
using nmShared;

namespace nmProjInfo
{
    public partial class nmProjInfoCls
    {
        #region Invoke RaiseWatchingEnabled

        [field: NonSerialized]
        public event WatchingEnabled hWatchingEnabled;

        /// <summary>
        /// Switches the watching of the project's files off (false) and on again (true), e.g. around a
        /// calculation that writes them.
        /// </summary>
        public void RaiseWatchingEnabled(bool bEnabled)
        {
            if (null != hWatchingEnabled)
                MTDelegate.Invoke(hWatchingEnabled, bEnabled);
        }
        #endregion

        /// <summary>
        /// The port after the highest one that the project's models use on the host sIP (case is
        /// ignored); the agent's port 20022 when no model uses the host.
        /// </summary>
        public int GetNextCPUFreePortByIP(string sIP)
        {
            int port = 20021;
            foreach (nmModelInfo m in Models)
                if (m.IP != null && string.Equals(m.IP, sIP, StringComparison.OrdinalIgnoreCase) && m.Port > port)
                    port = m.Port;
            return port + 1;
        }

        /// <summary>
        /// The values of the task's inputs and outputs for a loop condition, by their string IDs: those
        /// of point, or the lower limits when no point is given.
        /// </summary>
        public Dictionary<string, nmVariant> FillLoopFormulaParams(nmModelInfo loopElem, nmTaskInfo task, nmProtocolPoint point)
        {
            var values = new Dictionary<string, nmVariant>();
            for (int i = 0; i < task.InParams.Count; i++)
                values[task.InParams.Item(i).StringID ?? ("in" + i)] = new nmVariant(point != null ? Convert.ToDouble(((object[])point.InParams)[i]) : task.InParams.Item(i).LimitBottom);
            for (int i = 0; i < task.OutParams.Count; i++)
                values[task.OutParams.Item(i).StringID ?? ("out" + i)] = new nmVariant(point != null ? Convert.ToDouble(((object[])point.OutParams)[i]) : task.OutParams.Item(i).LimitBottom);
            return values;
        }

        /// <summary>
        /// Computes the formula of the loop's condition parameter over values (FillLoopFormulaParams);
        /// throws with the filled formula when it can't be computed.
        /// </summary>
        public double FillInternalOutParam(nmFileParamInfo param, string formula, Dictionary<string, nmVariant> values)
        {
            nmTaskInfo task = SharedSynchronizedTask;
            object[] arrIn = new object[task.InParams.Count];
            object[] arrOut = new object[task.OutParams.Count];
            for (int i = 0; i < arrIn.Length; i++)
                arrIn[i] = values[task.InParams.Item(i).StringID ?? ("in" + i)].dbl;
            for (int i = 0; i < arrOut.Length; i++)
                arrOut[i] = values[task.OutParams.Item(i).StringID ?? ("out" + i)].dbl;
            string formulaCompleted = nmTaskParamHelper.FillParamFormula(this, task, param.ID, nmTaskParamType.Out, formula, arrIn, arrOut);
            double result;
            if (!nmTaskParamHelper.CalcFormula(formulaCompleted, out result))
                throw new Exception(formulaCompleted);
            return result;
        }
    }
}
