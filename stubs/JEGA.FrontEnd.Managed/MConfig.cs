// Stand-in for the configuration classes of JEGA's managed front end (JEGA.FrontEnd.Managed: MProblemConfig,
// MAlgorithmConfig, MParameterDatabase, MEvaluator), which can't be had. Own code, written from the calls of
// 051 IOSOintJEGA: only the members it calls; the values are kept for the managed MOGA in MDriver.cs.
using System.Collections.Generic;

namespace JEGA.FrontEnd.Managed
{
    /// <summary>The problem: continuous real variables, nonlinear objectives and two-sided constraints.</summary>
    public class MProblemConfig
    {
        internal class Variable { public string Name; public double Lower, Upper; public int Precision; }
        internal class Objective { public string Name; public bool Maximize; }
        internal class Constraint { public string Name; public double Lower, Upper; }

        internal readonly List<Variable> Variables = new List<Variable>();
        internal readonly List<Objective> Objectives = new List<Objective>();
        internal readonly List<Constraint> Constraints = new List<Constraint>();

        public bool AddContinuumRealVariable(string name, double lowerBound, double upperBound, int precision)
        {
            Variables.Add(new Variable { Name = name, Lower = lowerBound, Upper = upperBound, Precision = precision });
            return true;
        }

        public bool AddNonlinearMinimizeObjective(string name)
        {
            Objectives.Add(new Objective { Name = name, Maximize = false });
            return true;
        }

        public bool AddNonlinearMaximizeObjective(string name)
        {
            Objectives.Add(new Objective { Name = name, Maximize = true });
            return true;
        }

        /// <summary>A value between lowerValue and upperValue (both included) satisfies the constraint.</summary>
        public bool AddNonlinearTwoSidedInequalityConstraint(string name, double lowerValue, double upperValue)
        {
            Constraints.Add(new Constraint { Name = name, Lower = lowerValue, Upper = upperValue });
            return true;
        }
    }

    /// <summary>Named parameters of the algorithm's operators.</summary>
    public class MParameterDatabase
    {
        readonly Dictionary<string, object> _params = new Dictionary<string, object>();

        public bool AddIntegralParam(string tag, int value) { _params[tag] = value; return true; }
        public bool AddSizeTypeParam(string tag, uint value) { _params[tag] = value; return true; }
        public bool AddDoubleParam(string tag, double value) { _params[tag] = value; return true; }

        internal int GetInt(string tag, int def) { object v; return _params.TryGetValue(tag, out v) ? System.Convert.ToInt32(v) : def; }
        internal double GetDouble(string tag, double def) { object v; return _params.TryGetValue(tag, out v) ? System.Convert.ToDouble(v) : def; }
    }

    /// <summary>Hands the designs of the algorithm to the caller's evaluation functor.</summary>
    public class MEvaluator
    {
        readonly MEvaluationFunctor _functor;

        public MEvaluator(MEvaluationFunctor theFunctor)
        {
            _functor = theFunctor;
        }

        /// <summary>A design that the functor fails on is marked ill-conditioned and leaves the run.</summary>
        internal void Evaluate(DesignVector designs)
        {
            if (_functor.IsBatchEvaluator())
            {
                if (!_functor.Evaluate(designs))
                    foreach (MDesign des in designs) des.SetIllconditioned(true);
                return;
            }
            foreach (MDesign des in designs)
            {
                if (!_functor.Evaluate(des)) des.SetIllconditioned(true);
            }
        }
    }

    /// <summary>The algorithm's kind, operators (by name), log and parameters.</summary>
    public class MAlgorithmConfig
    {
        /// <summary>The most detailed logging level: every generation is written to the run's log.</summary>
        public const byte Debug = 0;

        public enum AlgType { moga }

        /// <summary>What a fatal error does: ThrowException raises it to the caller of the run.</summary>
        public enum FatalBehavior { ThrowException }

        internal readonly MEvaluator Evaluator;
        internal readonly MParameterDatabase Parameters = new MParameterDatabase();
        internal AlgType Type;
        internal byte LoggingLevel = Debug;
        internal string LoggingFilename, Name = "",
            Initializer, Crosser, Mutator, Selector, FitnessAssessor, Converger, NichePressureApplicator, MainLoop, PostProcessor;

        public MAlgorithmConfig(MEvaluator theEvaluator)
        {
            Evaluator = theEvaluator;
        }

        public MParameterDatabase GetParameterDB() { return Parameters; }

        public bool SetAlgorithmType(AlgType algType) { Type = algType; return true; }
        public bool SetLoggingFilename(string filename) { LoggingFilename = filename; return true; }
        public bool SetDefaultLoggingLevel(byte level) { LoggingLevel = level; return true; }
        public bool SetAlgorithmName(string name) { Name = name; return true; }
        public bool SetInitializerName(string name) { Initializer = name; return true; }
        public bool SetCrosserName(string name) { Crosser = name; return true; }
        public bool SetMutatorName(string name) { Mutator = name; return true; }
        public bool SetSelectorName(string name) { Selector = name; return true; }
        public bool SetFitnessAssessorName(string name) { FitnessAssessor = name; return true; }
        public bool SetConvergerName(string name) { Converger = name; return true; }
        public bool SetNichePressureApplicatorName(string name) { NichePressureApplicator = name; return true; }
        public bool SetMainLoopName(string name) { MainLoop = name; return true; }
        public bool SetPostProcessorName(string name) { PostProcessor = name; return true; }
    }
}
