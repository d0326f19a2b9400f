using System.Collections.Generic;
using JEGA.FrontEnd.Managed;
using nmOptimizerLib;

namespace IOSOintJEGA
{
    /// <summary>
    /// JEGA's evaluation functor over the host's evaluation driver: each design goes to the host as one point,
    /// and the host's calculation number of the point (1-based, as its Pareto indexes count) is kept against the
    /// design's JEGA id.
    /// </summary>
    public class IOSOToJEGAEvaluator : MEvaluationFunctor
    {
        SIGMAEValuationSimplifiedDriver _EvaluationDriver;
        Dictionary<ulong, uint> _iosoIdByJegaId = new Dictionary<ulong, uint>();

        public IOSOToJEGAEvaluator(SIGMAEValuationSimplifiedDriver evaluationDriver)
        {
            _EvaluationDriver = evaluationDriver;
        }

        /// <summary>The number of points sent to the host.</summary>
        public uint GlobalCounter { get; private set; }

        public uint GetIOSOIdByJegaID(ulong jegaId)
        {
            return _iosoIdByJegaId[jegaId];
        }

        public bool IsBatchEvaluator()
        {
            return false;
        }

        public bool Evaluate(DesignVector designs)
        {
            bool res = true;
            foreach (MDesign des in designs)
            {
                res &= Evaluate(des);
            }
            return res;
        }

        /// <summary>
        /// Inputs go in variable order, which is the order of IndependentInputVariables; objective and constraint
        /// values come back in the order of Objectives and Constraints. A failed point returns false.
        /// </summary>
        public bool Evaluate(MDesign des)
        {
            // The driver's result file holds one Pareto set per evaluated point: the previous point's set is
            // added (the last one repeated) before the next point goes out, and FinishOptimization adds the
            // set of the last point.
            if (GlobalCounter > 0)
            {
                _EvaluationDriver.UpdateGUI();
            }

            List<double> inParams = new List<double>();
            for (int i = 0; i < des.GetNDV(); i++)
            {
                inParams.Add(des.GetVariableValue(i));
            }
            List<double> objectives, constraints;
            bool res = _EvaluationDriver.EvaluatePoint(inParams, out objectives, out constraints);
            GlobalCounter++;
            _iosoIdByJegaId[des.GetID()] = GlobalCounter;

            if (!res || objectives.Count < des.GetNOF() || constraints.Count < des.GetNCN())
            {
                return false;
            }
            for (int k = 0; k < des.GetNOF(); k++)
            {
                des.SetObjective(k, objectives[k]);
            }
            for (int k = 0; k < des.GetNCN(); k++)
            {
                des.SetConstraint(k, constraints[k]);
            }
            return true;
        }
    }
}
