// Members of nmProjInfoCls that the calculation core (013 nmThreadCore, 058 nmCore) calls: the temporary
// values of the point being calculated (TmpProjInfo) and their exchange with the parametric-study protocol.
using System;
using System.Collections.Generic;
using nmShared;

namespace nmProjInfo
{
    public partial class nmProjInfoCls
    {
        /// <summary>The value of a parameter of the current point (inputs first), or null.</summary>
        public nmParamValue TmpProjInfoParamGet(uint id)
        {
            lock (TmpProjInfo)
                return TmpProjInfo.InParams.Item(id) ?? TmpProjInfo.OutParams.Item(id);
        }

        public void TmpProjInfoParamSetValue(uint id, double value, int callIndex, bool isInput)
        {
            lock (TmpProjInfo)
                (isInput ? TmpProjInfo.InParams : TmpProjInfo.OutParams).Set(new nmParamValue(id, value));
        }

        public void TmpProjInfoParamsRemove(nmParamValueCln values)
        {
            lock (TmpProjInfo)
                foreach (nmParamValue v in values)
                {
                    TmpProjInfo.InParams.Remove(v.RefID);
                    TmpProjInfo.OutParams.Remove(v.RefID);
                }
        }

        /// <summary>Clears the state that the models and their files keep for the point being calculated.</summary>
        public void ModelFlagsClear()
        {
            foreach (nmModelInfo m in Models)
            {
                m.CalculationState = iosoModelCalculationState.None;
                m.TimeTicksTracker = 0;
                foreach (nmDataFileInfo f in m.InFiles)
                {
                    f.FileDataPath = "";
                    f.FileLoadedForModels.Clear();
                }
                foreach (nmDataFileInfo f in m.OutFiles)
                {
                    f.FileDataPath = "";
                    f.bIsRPresent = false;
                    f.FileLoadedForModels.Clear();
                }
            }
        }

        /// <summary>
        /// Takes the inputs of the parametric-study point into TmpProjInfo; false when there is no such point.
        /// </summary>
        public bool ProjInParamsFillByParametricStudio(int pointIndex, int callIndex)
        {
            if (pointIndex < 0 || pointIndex >= ParamStudioProtocol.Count)
                return false;
            Dictionary<uint, object> values = ParamStudioProtocol[pointIndex].ToDictionary(this, true, false, true);
            lock (TmpProjInfo)
            {
                TmpProjInfo.Clear();
                foreach (KeyValuePair<uint, object> kv in values)
                    if (kv.Value != null && !(kv.Value is string))
                        TmpProjInfo.InParams.Set(new nmParamValue(kv.Key, Convert.ToDouble(kv.Value)));
            }
            return true;
        }

        /// <summary>
        /// A protocol point made of the values in TmpProjInfo; pointFilled tells whether all its inputs and
        /// outputs have values, needFill whether some are still missing.
        /// </summary>
        public nmProtocolPoint ProtocolFillFromTmpProjInfo(out bool pointFilled, out bool needFill)
        {
            Dictionary<uint, object> values;
            lock (TmpProjInfo)
                values = TmpProjInfo.ToDictionary();
            nmProtocolPoint p = GenerateProtocolPoints(1, false, null)[0];
            FillProtocolPointParams(p, values, false, null, true, true, false);
            pointFilled = p.IsFullCalculatedPoint();
            needFill = !pointFilled;
            return p;
        }

        /// <summary>
        /// Writes the values of TmpProjInfo into the parametric-study point and returns it as a calculated point.
        /// </summary>
        public nmCalcProtocolPoint ProtocolFillByParametricStudio(int pointIndex, int iterationIndex)
        {
            nmProtocolPoint p = ParamStudioProtocol[pointIndex];
            Dictionary<uint, object> values;
            lock (TmpProjInfo)
                values = TmpProjInfo.ToDictionary();
            FillProtocolPointParams(p, values, false, null, true, true, false);
            p.CalcDateTime = DateTime.Now;
            p.bFullCalculatedPoint = p.IsFullCalculatedPoint();
            nmCalcProtocolPoint cpp = new nmCalcProtocolPoint();
            cpp.IterationIndex = iterationIndex;
            cpp.Protocol = p;
            return cpp;
        }

        /// <summary>The values of the model's input parameters (numbers) for the current point, in file order.</summary>
        public List<nmParamValue> CollectInParamsToRunModel(nmModelInfo m, bool withTransfers)
        {
            var result = new List<nmParamValue>();
            lock (TmpProjInfo)
                foreach (nmDataFileInfo f in m.InFiles)
                    foreach (nmFileParamInfo p in f.Params)
                    {
                        if (p.Format.FormatType == nmFileParamFormatType.String) continue;
                        if (!withTransfers && nmFileParamType.Transfer == p.Type) continue;
                        result.Add(TmpProjInfo.InParams.Item(p.ID) ?? TmpProjInfo.OutParams.Item(p.ID) ?? new nmParamValue(p.ID, double.NaN));
                    }
            return result;
        }

        /// <summary>
        /// Computes the formula of the dependent task input at index from the point's inputs and stores the
        /// value in the point.
        /// </summary>
        public bool FillDependentInParam(nmFileParamInfo fi, nmTaskInfo task, nmProtocolPoint point, int index, out string error)
        {
            nmInTaskParamInfo p = task.InParams.Item(index);
            string formula = null;
            double value;
            try
            {
                formula = nmTaskParamHelper.FillParamFormula(this, task, p, (object[])point.InParams);
            }
            catch (Exception ex)
            {
                error = fi.Name + ": " + ex.Message;
                return false;
            }
            if (!nmTaskParamHelper.CalcFormula(formula, out value))
            {
                error = fi.Name + " = " + formula;
                return false;
            }
            point.InParams[index] = value;
            error = null;
            return true;
        }

        /// <summary>
        /// Computes a formula of the loop's condition over the current point's values, with the loop iterator
        /// set to iteratorValue; formulaCompleted is the formula with the values put in.
        /// </summary>
        public double FillInternalOutParam(nmModelInfo loopElem, string formula, int iteratorValue, out string formulaCompleted)
        {
            Dictionary<uint, object> values;
            lock (TmpProjInfo)
                values = TmpProjInfo.ToDictionary();
            values[loopElem.LoopIteratorParam.ID] = (double)iteratorValue;
            nmProtocolPoint p = GenerateProtocolPoints(1, false, null)[0];
            FillProtocolPointParams(p, values, false, null, true, true, false);
            formulaCompleted = nmTaskParamHelper.FillParamFormula(this, SharedSynchronizedTask, loopElem.LoopConditionParam.ID,
                nmTaskParamType.Out, formula, (object[])p.InParams, (object[])p.OutParams);
            double result;
            if (!nmTaskParamHelper.CalcFormula(formulaCompleted, out result))
                throw new Exception(formulaCompleted);
            return result;
        }
    }
}
