// Stand-in for the design and solution classes of JEGA's managed front end (JEGA.FrontEnd.Managed: MDesign,
// DesignVector, MSolution, SolutionVector), which can't be had. Own code, written from the calls of 051
// IOSOintJEGA and its evaluator: only the members they call.
using System.Collections.Generic;

namespace JEGA.FrontEnd.Managed
{
    /// <summary>One design of the run: its variable values and, once evaluated, its responses.</summary>
    public class MDesign
    {
        readonly ulong _id;
        internal readonly double[] Variables;
        internal readonly double[] Objectives;
        internal readonly double[] Constraints;
        internal bool Illconditioned;

        internal MDesign(ulong id, double[] variables, int nObjectives, int nConstraints)
        {
            _id = id;
            Variables = variables;
            Objectives = new double[nObjectives];
            Constraints = new double[nConstraints];
        }

        /// <summary>The id, unique within the run.</summary>
        public ulong GetID() { return _id; }
        public uint GetNDV() { return (uint)Variables.Length; }
        public uint GetNOF() { return (uint)Objectives.Length; }
        public uint GetNCN() { return (uint)Constraints.Length; }
        public double GetVariableValue(int num) { return Variables[num]; }
        public void SetObjective(int num, double val) { Objectives[num] = val; }
        public void SetConstraint(int num, double val) { Constraints[num] = val; }
        /// <summary>An ill-conditioned design (its evaluation failed) takes no further part in the run.</summary>
        public void SetIllconditioned(bool lval) { Illconditioned = lval; }
    }

    public class DesignVector : List<MDesign>
    {
        internal DesignVector(IEnumerable<MDesign> designs) : base(designs) { }
    }

    /// <summary>A final design of the run, as the driver hands it back.</summary>
    public class MSolution
    {
        readonly ulong _id;

        internal MSolution(MDesign des)
        {
            _id = des.GetID();
        }

        public ulong GetID() { return _id; }
    }

    public class SolutionVector : List<MSolution>
    {
    }
}
