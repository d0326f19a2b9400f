/*
 * Runs a bounded optimization through the alglib minnlc solver (one objective) or the minmo solver
 * (several objectives, NBI), while an external model supplies output values through the
 * NeedComputation event. Start takes a Problem, resets the protocol, configures the solver chosen
 * by Problem.Solver and launches a worker thread. That thread drives the solver's
 * reverse-communication loop, asks the event for outputs, negates the criteria marked Maximize,
 * and records every evaluated point in Protocol. When the loop ends, the worker reads the solver's
 * answer and checks it against termination codes, smoothness and bounds. It then swaps each answer
 * point for its matching protocol entry, or null, and reports a Result through the Finished event.
 * Problem and Result also convert to and from XML using semicolon-separated value lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Globalization;
using System.Diagnostics;
using System.Threading;
using nmShared;

namespace nmOptimizerLib
{
    /// <summary>
    /// Внедренная реализация оптимизации.
    /// </summary>
    public class iosoEmbeddedOptimizer
    {
        /// <summary>
        /// Returns the Problem passed to the latest Start, and null until Start is first called.
        /// </summary>
        public Problem OptimProblem {
            get {
                return _problem;
            }
        }

        /// <summary>
        /// Set by Start and read by the worker thread and by is_minmo, so every member that depends
        /// on the solver needs Start to have run first.
        /// </summary>
        private Problem _problem = null;
        /// <summary>
        /// Протокол всех вычислений целевой функции.
        /// </summary>
        public List<ProtocolPoint> Protocol = new List<ProtocolPoint>();

        /// <summary>
        /// Флаг останова решателя.
        /// </summary>
		private bool _stop = false;

        /// <summary>
        /// Внутренняя переменная для кеша. 
        /// Определяет состояние решателя на каждой итерации.
        /// </summary>
		private object _optimDataState = null;

        /// <summary>
        /// Внутренняя переменная для кеша. 
        /// Определяет отчет решателя на каждой итерации.
        /// </summary>
		private object _rep = null;

        /// <summary>
        /// Определяет внутренее состояние работы внедреннего решателя.
        /// </summary>
        private States _state = States.Created;

        /// <summary>
        /// Свойства возвращает состояние решателя.
        /// </summary>
        private alglib.minmo.minmostate minmoState 
        {
            get
            {
                // Holds either a minnlcstate or a minmostate, depending on the solver created in
                // InitSolver. This accessor yields null whenever the other kind is stored, so at
                // most one of the two typed state accessors is non-null at a time.
                if ((_optimDataState == null) || !(_optimDataState is alglib.minmo.minmostate))
                    return null;
                return (alglib.minmo.minmostate)_optimDataState;    
            }
        }

        /// <summary>
        /// Свойства возвращает состояние решателя.
        /// </summary>
        private alglib.minnlc.minnlcstate minnlcState
        {
            get
            {
                if ((_optimDataState == null) || !(_optimDataState is alglib.minnlc.minnlcstate))
                    return null;
                return (alglib.minnlc.minnlcstate)_optimDataState;                  
            }
        }

        /// <summary>
        /// Свойства возвращает отчет итерации решателя.
        /// </summary>
        private alglib.minmo.minmoreport minmoReport
        {
            get
            {
                // _rep is null from Start until the worker creates the report after the loop, so
                // both report accessors return null while a run is in progress.
                if ((_rep == null) || !(_rep is alglib.minmo.minmoreport))
                    return null;
                return (alglib.minmo.minmoreport)_rep;
            }
        }

        /// <summary>
        /// Свойства возвращает отчет итерации решателя.
        /// </summary>
        private alglib.minnlc.minnlcreport minnlcReport
        {
            get
            {
                if ((_rep == null) || !(_rep is alglib.minnlc.minnlcreport))
                    return null;
                return (alglib.minnlc.minnlcreport)_rep;
            }
        }

        /// <summary>
        /// Многоцелевой решатель?
        /// </summary>
        private bool is_minmo
        {
            get
            {
                // Only NBI selects the multi-objective minmo solver; AUL, SLP and SQP all use
                // minnlc. Throws NullReferenceException before Start, because _problem is still
                // null.
                return _problem.Solver == Solvers.NBI;
            }
        }

        /// <summary>
        /// Однокритериальный решатель?
        /// </summary>
        private bool is_minnlc
        {
            get
            {
                return !is_minmo;
            }
        }

        /// <summary>
        /// Разделить символ для xml-файла.
        /// </summary>
        public static char SplitSymbol = ';';
        /// <summary>
        /// Computed once from SplitSymbol when the type is initialized, so a later change to
        /// SplitSymbol leaves SplitString unchanged. FromXml splits on SplitSymbol, while the ToXml
        /// methods join with SplitString.
        /// </summary>
        public static string SplitString = SplitSymbol.ToString();
        /// <summary>
        /// Six fractional-second digits, used for both times in ToXml and for StartTime in
        /// ToTabbedString.
        /// </summary>
        public static string DateTimeFormat = "yyyy.MM.dd HH:mm:ss.ffffff";

        /// <summary>
        /// Критерии оптимизации.
        /// </summary>
        public enum CriteriaTypes
        {
            /// <summary>
            /// Минимизировать.
            /// </summary>
            Minimize = 0,
            /// <summary>
            /// Максимизировать.
            /// </summary>
            Maximize = 1,
        }

        /// <summary>
        /// Режимы предобуславливателя метода AUL.
        /// </summary>
        public enum SolverAULModes
        {
            /// <summary>
            /// InitSolver compares SolverSettings[0] with 0, which matches LowRank; any other
            /// number picks the robust preconditioner.
            /// </summary>
            LowRank = 0,
            Robust = 1,
        }

        /// <summary>
        /// Доступные для работы методы.
        /// </summary>
        public enum Solvers
        {
            /// <summary>
            /// Минимизация целевой функции с использованием модифицированного метода множителей Лагранжа.
            /// </summary>
            AUL = 0,
            /// <summary>
            /// Минимизация целевой функции последовательным линейным программированием.
            /// </summary>
            SLP = 1,
            /// <summary>
            /// Минимизация целевой функции последовательным квадратичным программированием.
            /// </summary>
            SQP = 2,
            /// <summary>
            /// Многокритериальная оптимизация методом нормальных границ.
            /// </summary>
            NBI = 3,
        }

        /// <summary>
        /// Состояние решателя.
        /// </summary>
        public enum States
        {
            /// <summary>
            /// Создан.
            /// </summary>
            Created = 0,
            /// <summary>
            /// Запущен на выполнение.
            /// </summary>
            Running = 1,
            /// <summary>
            /// Завершил свою работу.
            /// </summary>
            Finished = 2,
        }

        /// <summary>
        /// Точки запуска модели.
        /// </summary>
        [DebuggerDisplay("{ToTabbedString().Replace(\"\t\", \" \")}")]
        public class ProtocolPoint
        {
            /// <summary>
            /// Inputs is a copy of the solver's x at request time. Outputs holds the raw model
            /// outputs before Maximize criteria are negated, and stays null when the handler
            /// returned no outputs.
            /// </summary>
            public double[] Inputs = null;
            public double[] Outputs = null;

            public string ToTabbedString()
            {
                // Writes the inputs, then the outputs framed by tabs, then the start and finish
                // times. For inputs {1, 2} and outputs {3} the text is 1, 2, 3, start, finish, all
                // tab-separated, with the finish time printed to seven fractional digits instead
                // of six.
                return String.Join("\t", new string[]
                 {
                   String.Join("\t", Inputs),
                 }) + (Outputs != null ? ("\t" + String.Join("\t", Outputs) + "\t") : "") + String.Join("\t", new string[]
                 {
                   StartTime.ToString(DateTimeFormat),
                   FinishTime.ToString("yyyy.MM.dd HH:mm:ss.fffffff"),

                 });
            }

            public bool IsEqualInputs(double[] inputs)
            {
                // Exact element-wise equality with no tolerance. Null on either side or a length
                // mismatch gives false, and a NaN input never matches because NaN != NaN.
                if ((inputs == null) || (Inputs == null))
                    return false;

                if (inputs.Length != Inputs.Length)
                    return false;

                for (int i = 0; i < Inputs.Length; i++)
                    if (Inputs[i] != inputs[i])
                        return false;
                return true;
            }

            /// <summary>
            /// Возвращает xml-представление.
            /// </summary>
            /// <returns></returns>
            public XElement ToXml()
            {
                // Builds an optimal_point element with the call index and both times as attributes
                // and the inputs and outputs as semicolon-joined text; Result.ToXml collects these
                // elements.
                XElement _result = new XElement("optimal_point");
                _result.Add(new XAttribute("call_index", CallIndex));
                _result.Add(new XAttribute("finish_time", FinishTime.ToString(DateTimeFormat)));
                _result.Add(new XAttribute("start_time", StartTime.ToString(DateTimeFormat)));
                XElement xeIxs = new XElement("inputs");
                xeIxs.Value = String.Join(SplitString, Inputs);
                _result.Add(xeIxs);
                XElement xeOxs = new XElement("outputs");
                xeOxs.Value = String.Join(SplitString, Outputs);
                _result.Add(xeOxs);
                return _result;
            }

            /// <summary>
            /// Индекс запуска.
            /// </summary>
            public int CallIndex = -1;

            /// <summary>
            /// Zero ticks marks a time that was never set. FinishTime keeps this value when the
            /// model handler throws, because it is assigned only after the handler returns.
            /// </summary>
            public DateTime StartTime = new DateTime(0);
            public DateTime FinishTime = new DateTime(0);
        }

        /// <summary>
        /// Возвращает состояние решателя.
        /// </summary>
        public States State
        {
            get
            {
                // Becomes Running inside Start, and Finished either when InitSolver fails or after
                // the worker thread has raised Finished.
                return _state;
            }
        }

        /// <summary>
        /// Начать решение задачи оптимизации.
        /// </summary>
        /// <param name="problem"></param>
        public bool Start(Problem problem)
        {
			// set alglib trace/log
			var usersettings = AdditionalSettings.Load();
			// Tracing is enabled only when both keys are present. The tag list and the file path
			// are handed to alglib before any solver object is created.
			if (usersettings.ContainsKey("alglib_trace_file") &&
				usersettings.ContainsKey("alglib_trace_file_tags"))
			{
				alglib.trace_file(
					usersettings["alglib_trace_file_tags"].ToString(),
					usersettings["alglib_trace_file"].ToString());
			}

            // Running is set before the solver is built, so a failed InitSolver still moves the
            // state to Finished rather than leaving it at Created.
            _state = States.Running;

            _problem = problem;
           
            // Clearing here restarts CallIndex at 1, which the worker relies on when it maps a
            // CallIndex back to Protocol[CallIndex - 1].
            Protocol.Clear();

            _stop = false;

            _rep = null;

            // Must come before InitSolver, because the create calls there take the starting point.
            // A missing starting point becomes the zero vector of length InputsCount.
            if (_problem.StartingPointInputs == null)
                _problem.StartingPointInputs = Enumerable.Repeat<double>(0.0, _problem.InputsCount).ToArray();

            // An unknown Solver value makes InitSolver return false; no thread is started and
            // Finished is never raised in that case.
            if (!InitSolver())
            {
                _state = States.Finished;
                return false;
            }

            // Default scalings are all ones and serve only the feasibility check in the worker.
            // The solver receives scales only when the problem supplied its own.
            if (_problem.Scalings == null)
                _problem.Scalings = Enumerable.Repeat<double>(1.0, _problem.InputsCount).ToArray();
            else if (is_minnlc)
                alglib.minnlc.minnlcsetscale(minnlcState, _problem.Scalings, _problem.ThreadingFlags);
            else
                alglib.minmo.minmosetscale(minmoState, _problem.Scalings, _problem.ThreadingFlags);
                        
            if (is_minnlc)
            {
                // The smoothness guard is switched on only for minnlc, and its report is read only
                // for minnlc after the loop.
                alglib.minnlc.minnlcoptguardsmoothness(minnlcState, _problem.GuardSmoothness ? 1 : 0, _problem.ThreadingFlags);
                alglib.minnlc.minnlcsetbc(minnlcState, _problem.LBounds, _problem.UBounds, _problem.ThreadingFlags);
                alglib.minnlc.minnlcsetcond(minnlcState, _problem.StepVectorStopCondition, _problem.MaxIterations, _problem.ThreadingFlags);
            }
            else if (is_minmo)
            {
                alglib.minmo.minmosetbc(minmoState, _problem.LBounds, _problem.UBounds, _problem.ThreadingFlags);
                alglib.minmo.minmosetcond(minmoState, _problem.StepVectorStopCondition, _problem.MaxIterations, _problem.ThreadingFlags);
            }
            // Optimize returns as soon as the worker thread starts; the outcome arrives later
            // through the Finished event, raised on that thread.
            Optimize();
            return true;
        }

        public void Stop()
        {
            // The worker checks this flag before each solver iteration call. A model evaluation
            // that is already running completes and is recorded, then the loop exits and Code
            // becomes 1.
            _stop = true;
        }

        void OptimizeThreadFunc()
        {
            //
            // Итерации решателя с вычислением внешней модели
            //
            bool modelfailed = false;
            // Reverse-communication loop: each iteration call advances the solver until it needs
            // values or finishes. _stop is tested first, so once it is set no further iteration
            // call is made. Exactly one of is_minmo and is_minnlc is true, so only one solver is
            // driven.
            while (!_stop &&
                ((is_minmo && alglib.minmo.minmoiteration(minmoState, _problem.ThreadingFlags)) ||
                 (is_minnlc && alglib.minnlc.minnlciteration(minnlcState, _problem.ThreadingFlags))))
            {
                // needfi asks for outputs only, and needfij asks for outputs and the Jacobian. An
                // iteration where neither flag is set passes through without a model call.
                bool needfi = is_minmo && minmoState.needfi || is_minnlc && minnlcState.needfi;
                bool needfij = is_minmo && minmoState.needfij || is_minnlc && minnlcState.needfij;

                if (needfi | needfij)
                {
                    ProtocolPoint pp = new ProtocolPoint();
                    // Inputs gets its own copy of x, and the handler receives a second copy, so
                    // nothing the handler does to its array changes the recorded point.
                    pp.Inputs = (is_minmo ? minmoState.x : minnlcState.x).ToArray();
                    // CallIndex is 1-based and taken from the protocol size before the add; every
                    // evaluated point is appended below, failed ones too, so indices stay consecutive.
                    pp.CallIndex = Protocol.Count + 1;
                    // StartTime and FinishTime bracket only the handler call and use local time.
                    pp.StartTime = DateTime.Now;

                    try
                    {
                        NeedComputationResult ncr = RaiseNeedComputation(pp.Inputs.ToArray());
                        pp.FinishTime = DateTime.Now;

                        // With no subscriber, or when the handler returns no Outputs, fi and j are
                        // not written for this request and the point is recorded with null
                        // Outputs.
                        if (ncr != null && ncr.Outputs != null)
                        {
                            pp.Outputs = ncr.Outputs.ToArray();
                            // fi is a separate copy, so the negation below leaves the raw Outputs
                            // in the protocol untouched. With Criteria {Maximize} and an output of
                            // 5, the solver receives -5 while the protocol keeps 5.
                            double[] fi = ncr.Outputs.ToArray();

                            // Максимизация сводится к минимизации
                            for (int fii = 0; fii < fi.Length; fii++)
                            {
                                // Criteria must have at least as many entries as the handler
                                // returns outputs, or this index throws and the catch below ends
                                // the run.
                                if (_problem.Criteria[fii] == CriteriaTypes.Maximize)
                                    fi[fii] = -fi[fii];
                            }

                            if (needfij)
                            {
                                // The Jacobian goes to the solver as returned, without a copy. The
                                // two-argument NeedComputationResult constructor allocates it with
                                // one row per criterion and one column per input.
                                double[,] jac = ncr.Jacobian;
                                if (is_minmo)
                                    minmoState.j = jac;
                                else if (is_minnlc)
                                    minnlcState.j = jac;
                            }

                            if (is_minmo)
                                minmoState.fi = fi;
                            else if (is_minnlc)
                                minnlcState.fi = fi;
                        }

                        // Protocol is public, so it is locked here because other threads may read
                        // it while the worker appends.
                        lock (Protocol)
                        {
                            Protocol.Add(pp);
                        }
                    }
                    catch (Exception)
                    {
                        // The handler failed or its outputs do not fit the criteria: the point is
                        // kept in the protocol and the run ends with code -1 rather than going on
                        // with the previous point's values.
                        lock (Protocol)
                        {
                            Protocol.Add(pp);
                        }
                        modelfailed = true;
                        _stop = true;
                    }
                }
            }

            Result result = new Result();

            // Code 1 marks a user stop and -1 a failed model evaluation; the later checks may
            // still overwrite it with -2 or -3.
            if (_stop)
            {
                result.Code = modelfailed ? -1 : 1;
            }

            // minmoresults fills i with the Pareto front, one row per point, and sets k to the
            // number of rows. Only the first InputsCount columns of each row are copied as inputs
            // below.
            double[,] i = new double[0, 0];
            int k = 0;
            bool wereerrors = false;

			if (is_minmo)
			{
				_rep = new alglib.minmo.minmoreport();
				alglib.minmo.minmoresults(minmoState, ref i, ref k, minmoReport, _problem.ThreadingFlags);

                // A negative termination type means the solver failed. OptimalPoints then stays
                // null for minmo, validation and protocol matching are skipped, and Code keeps 0,
                // 1 or -1.
                if (minmoReport.terminationtype < 0)
                {
                    wereerrors = true;
                }
                else
                {
                    result.OptimalPoints = new ProtocolPoint[k];

                    for (int ri = 0; ri < k; ri++)
                    {
                        result.OptimalPoints[ri] = new ProtocolPoint();
                        result.OptimalPoints[ri].Inputs = new double[_problem.InputsCount];

                        for (int jin = 0; jin < _problem.InputsCount; jin++)
                        {
                            result.OptimalPoints[ri].Inputs[jin] = i[ri, jin];
                        }
                    }
                }
			}
			else
			{
                // minnlc always yields exactly one point, and minnlcresults writes the solution
                // into Inputs through the ref argument.
                _rep = new alglib.minnlc.minnlcreport();
                result.OptimalPoints = new ProtocolPoint[1];              
                result.OptimalPoints[0] = new ProtocolPoint();
                result.OptimalPoints[0].Inputs = new double[_problem.InputsCount];
                alglib.minnlc.minnlcresults(minnlcState, ref result.OptimalPoints[0].Inputs, minnlcReport, _problem.ThreadingFlags);
                // On a negative termination type the single point keeps the solver's raw inputs,
                // and Code is not changed afterwards.
                if (minnlcReport.terminationtype < 0)
                {
                    wereerrors = true;
                }
			}

            if (!wereerrors)
            {
                // Every returned point must be fully finite, and the termination type must be
                // strictly positive. Zero therefore counts as an error here even though the
                // negative check above let it through.
                foreach (ProtocolPoint opt in result.OptimalPoints)
                    alglib.ap.seterrorflag(ref wereerrors,
                        !alglib.apserv.isfinitevector(opt.Inputs, _problem.InputsCount, _problem.ThreadingFlags),
                        "testminmounit.ap:240");

                //
                // Check general solution properties
                //
                alglib.ap.seterrorflag(ref wereerrors, (is_minmo ? minmoReport.terminationtype : minnlcReport.terminationtype) <= 0, "testminmounit.ap:241");

                //
                // Check for smoothnes
                //
                if (_problem.GuardSmoothness && is_minnlc)
                {
                    // Reached only with GuardSmoothness on and a minnlc solver; any optguard
                    // warning marks the run as failed with Code -2.
                    alglib.optguardapi.optguardreport ogrep = new alglib.optguardapi.optguardreport();
                    alglib.minnlc.minnlcoptguardresults(minnlcState, ogrep, _problem.ThreadingFlags);
                    alglib.ap.seterrorflag(ref wereerrors, !alglib.optguardapi.optguardallclear(ogrep, _problem.ThreadingFlags), "testminmounit.ap:245");
                }

                if (wereerrors)
                {
                    // Code -2 covers non-finite points, a non-positive termination type and
                    // smoothness warnings; the constraint checks are skipped in that case.
                    result.Code = -2;
                }
                else
                {
                    //
                    // Check against constraints
                    //
                    double tolx = 0.0005;
                    // Something odd with precision: there are some inputs that CheckConstraintViolationReports interpretes as an infeasible point, but they are considered okay
                    wereerrors = CheckConstraintViolationReports(wereerrors, _rep, _problem.InputsCount, tolx);
                    // Each point must lie within its bounds widened by tolx times its scale.
                    // CheckFeasibilityProperties reads LBounds, UBounds and Scalings up to
                    // InputsCount, so all three need at least that many entries.
                    foreach (ProtocolPoint opt in result.OptimalPoints)
                        CheckFeasibilityProperties(ref wereerrors, _problem.InputsCount, tolx, _problem.LBounds, _problem.UBounds, _problem.Scalings, opt.Inputs);

                    if (wereerrors)
                    {
                        // Code -3 marks a point outside its bounds or a report showing a bound or
                        // linear-constraint error. Those points are also dropped below, because
                        // wereerrors is now true.
                        result.Code = -3;
                    }
                }

                // deal with odd inputs in optimal point, when they do not exist in protocol
                lock (Protocol)
                {
                    // After any error every point becomes null. Otherwise each point is replaced
                    // by the first protocol entry with exactly equal inputs, which adds the
                    // outputs and times, or by null when no evaluated point matches.
                    for (int oi = 0; oi < result.OptimalPoints.Length; oi++)
                    {
                        ProtocolPoint opt = result.OptimalPoints[oi];
                        // check in protocol
                        int ppi = wereerrors ?
                            -1 :
                            HandleProtocol(Protocol, opt.Inputs);
                        if (ppi >= 0)
                        {
                            // fix inputs to exact ones as in the protocol so that optimum will be found later
                            result.OptimalPoints[oi] = Protocol[ppi - 1];
                        }
                        else
                            result.OptimalPoints[oi] = null;
                    }
                }
            }

			// Finished is raised on the worker thread before State changes, so a handler still
			// sees Running.
			RaiseFinished(result);
            _state = States.Finished;
        }

        /// <summary>
        /// Handles the protocol, returns protocol index of the input.
        /// </summary>
        /// <param name="protocol">Protocol.</param>
        /// <param name="resultInputs">input.</param>
        private static int HandleProtocol(List<ProtocolPoint> protocol, double[] resultInputs)
        {
            double min = Double.PositiveInfinity;
            double max = Double.NegativeInfinity;
            int resultInputsIndex = -1;

            // Protocol entries are read through Outputs[0]; an entry whose Outputs stayed null
            // (the handler returned no outputs) is skipped for the min and max.
            foreach (ProtocolPoint pp in protocol)
            {
                // Брать в учет только первое ограничение!
                if (pp.Outputs != null && min >= pp.Outputs[0])
                {
                    min = pp.Outputs[0];
                }

                if (pp.Outputs != null && max <= pp.Outputs[0])
                {
                    max = pp.Outputs[0];
                }

                // The result is the CallIndex of the first entry whose inputs match exactly, or -1
                // when none does; the loop still visits every entry.
                if (resultInputsIndex < 0 && pp.IsEqualInputs(resultInputs))
                {
                    resultInputsIndex = pp.CallIndex;
                }
            }

            return resultInputsIndex;
        }

        /// <summary>
        /// Создать и сконфигурировать решатель.
        /// </summary>
        /// <returns></returns>
        private bool InitSolver()
        {
            // SolverSettings are read only for AUL, which needs at least three entries: index 0
            // chooses the preconditioner, and indexes 1 and 2 are converted to double and int for
            // minnlcsetalgoaul. When loaded from XML they are strings, converted with the current
            // culture of the thread that calls Start.
            Solvers solver = _problem.Solver;
            object[] solverSettings = _problem.SolverSettings;
            alglib.xparams threadingFlags = _problem.ThreadingFlags;

            // Добавлять новый решатель в файл solver-features.xml
            switch (solver)
            {
                case Solvers.AUL:
                    minnlcCreateSolver();
                    alglib.minnlc.minnlcsetalgoaul(minnlcState, Convert.ToDouble(solverSettings[1]), Convert.ToInt32(solverSettings[2]), threadingFlags);
                    // Both preconditioner calls receive 0 as their second argument.
                    if (Convert.ToInt32(solverSettings[0]) == 0)
                        alglib.minnlc.minnlcsetprecexactlowrank(minnlcState, 0, threadingFlags);
                    else
                        alglib.minnlc.minnlcsetprecexactrobust(minnlcState, 0, threadingFlags);
                    return true;
                case Solvers.SLP:
                    minnlcCreateSolver();
                    alglib.minnlc.minnlcsetalgoslp(minnlcState, threadingFlags);
                    return true;
                case Solvers.SQP:
                    minnlcCreateSolver();
                    alglib.minnlc.minnlcsetalgosqp(minnlcState, threadingFlags);
                    return true;
                case Solvers.NBI:
                    // For NBI, minmoCreateSolver both creates the state and selects the algorithm,
                    // so no further call is needed here.
                    minmoCreateSolver();
                    return true;
                default:
                    // Reached only for a value outside the four defined solvers; Start then
                    // reports failure.
                    return false;
            }
		}

        private void minnlcCreateSolver()
        {
            // The state object is created first and then filled by the create call.
            // UseNumericalDifferentiation chooses the f variant, which differentiates internally
            // with DiffStep; the plain variant expects the handler to supply Jacobians.
            _optimDataState = new alglib.minnlc.minnlcstate();
            if (_problem.UseNumericalDifferentiation)
                alglib.minnlc.minnlccreatef(_problem.InputsCount, _problem.StartingPointInputs, _problem.DiffStep, minnlcState, _problem.ThreadingFlags);
            else
                alglib.minnlc.minnlccreate(_problem.InputsCount, _problem.StartingPointInputs, minnlcState, _problem.ThreadingFlags);
        }

		public int OutputsCount
		{
			get
			{
                // minmo gets one objective per Criteria entry, while minnlc here always has
                // exactly one. This property reads _problem, so it throws before Start.
                return is_minmo ? _problem.Criteria.Length : 1;
			}
		}

		private void minmoCreateSolver()
		{
            _optimDataState = new alglib.minmo.minmostate();
            if (_problem.UseNumericalDifferentiation)
                alglib.minmo.minmocreatef(_problem.InputsCount, OutputsCount, _problem.StartingPointInputs, _problem.DiffStep, minmoState, _problem.ThreadingFlags);
            else
                alglib.minmo.minmocreate(_problem.InputsCount, OutputsCount, _problem.StartingPointInputs, minmoState, _problem.ThreadingFlags);
            // ParetoCount sets the number of front points NBI is asked for; PolishSolutions is
            // passed through unchanged.
            alglib.minmo.minmosetalgonbi((alglib.minmo.minmostate)_optimDataState, _problem.ParetoCount, _problem.PolishSolutions, _problem.ThreadingFlags);
        }

        private bool CheckConstraintViolationReports(bool wereerrors, object rep, int n, double tolx)
        {
            // Reads the report through the typed accessors backed by _rep. Each of these marks an
            // error: a bound error above tolx, a bound index of n or more, any linear-constraint
            // error above zero, or a linear-constraint index of zero or more. A flag that arrives
            // true stays true.
            alglib.ap.seterrorflag(ref wereerrors, (is_minmo ? minmoReport.bcerr : minnlcReport.bcerr) > tolx, "testminmounit.ap:253");
            alglib.ap.seterrorflag(ref wereerrors, (is_minmo ? minmoReport.bcidx : minnlcReport.bcidx) >= n, "testminmounit.ap:254");
            alglib.ap.seterrorflag(ref wereerrors, (is_minmo ? minmoReport.lcerr : minnlcReport.lcerr) > 0.0, "testminmounit.ap:255");
            alglib.ap.seterrorflag(ref wereerrors, (is_minmo ? minmoReport.lcidx : minnlcReport.lcidx) >= 0, "testminmounit.ap:256");
            return wereerrors;
        }

        private static void CheckFeasibilityProperties(ref bool wereerrors, int n, double tolx, double[] bndl, double[] bndu, double[] s, double[] x1)
        {
            for (int i = 0; i <= n - 1; i++)
            {
                // A coordinate fails when it lies on or beyond a finite bound widened by tolx
                // times its scale. With a lower bound of 0, scale 2 and tolx 0.0005, x = -0.0009
                // passes and x = -0.001 fails. Infinite bounds are never checked.
                alglib.ap.seterrorflag(ref wereerrors, alglib.math.isfinite(bndl[i]) && (double)x1[i] <= (double)(bndl[i] - tolx * (double)s[i]), "testminmounit.ap:263");
                alglib.ap.seterrorflag(ref wereerrors, alglib.math.isfinite(bndu[i]) && (double)x1[i] >= (double)(bndu[i] + tolx * (double)s[i]), "testminmounit.ap:264");
            }
        }

        private void Optimize()
        {
            // The worker is a foreground thread, so it keeps the process alive until the run ends.
            Thread optimizeThread = new Thread(new ThreadStart(OptimizeThreadFunc));
            var cc = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            // The cloned culture keeps the caller's settings except for a dot as the decimal
            // separator. Number formatting and parsing done on the worker thread therefore always
            // use a dot.
            cc.NumberFormat.NumberDecimalSeparator = ".";
            optimizeThread.CurrentCulture = cc;
            optimizeThread.Name = "Embedded optimizer";
            optimizeThread.Start();
        }

        #region Задачи оптимизации
        /// <summary>
        /// Задача оптимизации.
        /// </summary>
        public class Problem
        {
            /// <summary>
            /// Количество переменных.
            /// </summary>
            public int InputsCount = 0;

            /// <summary>
            /// Нижние граници значений параметров.
            /// </summary>
            public double[] LBounds = null;

            /// <summary>
            /// Верхние граници значений параметров.
            /// </summary>
            public double[] UBounds = null;

            /// <summary>
            /// Масштабность параметров.
            /// </summary>
            public double[] Scalings = null;

            /// <summary>
            /// Начальные значения параметров оптимизации.
            /// </summary>
            public double[] StartingPointInputs = null;

            /// <summary>
            /// Критерии оптимизации.
            /// </summary>
            public CriteriaTypes[] Criteria = new CriteriaTypes[1];

            /// <summary>
            /// Выключать ли многопоточность (alglib.serial) или использовать потоки процессора (alglib.parallel).
            /// </summary>
            public alglib.xparams ThreadingFlags = alglib.serial;

            /// <summary>
            /// Решатель.
            /// </summary>
            public Solvers Solver = Solvers.SLP;

            /// <summary>
            /// Используется внутренняя численная дифференциация (shorthand notation) или явно задаются градиенты для критериев оптимизации (freeform notation).
            /// </summary>
            public bool UseNumericalDifferentiation = true;

            /// <summary>
            /// Защита от использования градиента с разрывами.
            /// </summary>
            public bool GuardSmoothness = false;

            /// <summary>
            /// Шаг численной дифференциации.
            /// </summary>
            public double DiffStep = 1e-4;

            /// <summary>
            /// Критерий сходимости градиентных методов оптимизации.
            /// </summary>
            public double StepVectorStopCondition = 1E-7;

            /// <summary>
            /// Количество итераций оптимизации.
            /// </summary>
            public int MaxIterations = 0;

            /// <summary>
            /// Настройки решателя (разные для каждого).
            /// </summary>
            public object[] SolverSettings = null;
            
            /// <summary>
            /// Количество точек Парето.
            /// </summary>
            public int ParetoCount = 10;

            /// <summary>
            /// Дополнительно сглаживать ли точки Парето.
            /// </summary>
            public bool PolishSolutions = false;

            /// <summary>
            /// Поиск подходящего названия для алгоритма.
            /// </summary>
            /// <param name="solver"></param>
            /// <returns></returns>
            private string SolverName(Solvers solver)
            {
                // Inverse of SolverByName for the four known solvers; any other value yields text
                // that SolverByName turns into SQP.
                switch (solver)
                {
                    case Solvers.AUL:
                        return "AUL";
                    case Solvers.SLP:
                        return "SLP";
                    case Solvers.SQP:
                        return "SQP";
                    case Solvers.NBI:
                        return "NBI";
                    default:
                        return "ERROR!";
                }
            }

            /// <summary>
            /// Поиск подходящего решателя по его названию.
            /// </summary>
            /// <param name="name"></param>
            /// <returns></returns>
            private Solvers SolverByName(string name)
            {
                // Comparison ignores case. An unrecognized name, including null, falls back to SQP
                // rather than failing.
                if (String.Compare(name, "AUL", true) == 0)
                {
                    return Solvers.AUL;
                }
                else if (String.Compare(name, "SLP", true) == 0)
                {
                    return Solvers.SLP;
                }
                else if (String.Compare(name, "SQP", true) == 0)
                {
                    return Solvers.SQP;
                }
                else if (String.Compare(name, "NBI", true) == 0)
                {
                    return Solvers.NBI;
                }
                return Solvers.SQP;
            }

            /// <summary>
            /// Заполняет данные по задаче из xml-файла.
            /// </summary>
            /// <param name="xml"></param>
            public void FromXml(string xml)
            {
                FromXml(XDocument.Parse(xml));
            }

            /// <summary>
            /// Заполняет данные по задаче из xml-документа.
            /// </summary>
            /// <param name="xdoc"></param>
            public void FromXml(XDocument xdoc)
            {
                // A document without a problem root leaves every field unchanged. Otherwise the
                // criteria, lower_bounds, upper_bounds, scalings and starting_point elements are
                // required: a missing one throws NullReferenceException, and an empty one yields a
                // single empty token that fails to parse.
                XElement problem_xe = xdoc.Element("problem");
                if (problem_xe == null)
                    return;

                // Each token must be min or max, in any case. The Criteria length follows the
                // token count, which also sets OutputsCount for NBI.
                string[] bounds = problem_xe.Element("criteria").Value.Split(SplitSymbol);
                Criteria = new CriteriaTypes[bounds.Length];

                for (int i = 0; i < bounds.Length; i++)
                {
                    string op = bounds[i];

                    if (String.Compare(op, "min", true) == 0)
                    {
                        Criteria[i] = CriteriaTypes.Minimize;
                    }
                    else if (String.Compare(op, "max", true) == 0)
                    {
                        Criteria[i] = CriteriaTypes.Maximize;
                    }
                    else throw new Exception("Invalid format \"criteria\" field: \"" + op + "\"");
                }


                DiffStep = problem_xe.GetAttributeDouble("diff_step", DiffStep);
                GuardSmoothness = problem_xe.GetAttributeBool("guard_smoothness", GuardSmoothness);
                // InputsCount is not compared with the lengths of the arrays read below.
                InputsCount = problem_xe.GetAttributeInt("inputs_count", InputsCount);

                bounds = problem_xe.Element("lower_bounds").Value.Split(SplitSymbol);
                LBounds = new double[bounds.Length];

                for (int i = 0; i < bounds.Length; i++)
                {
                    LBounds[i] = Convert.ToDouble(bounds[i]);
                }
                bounds = problem_xe.Element("upper_bounds").Value.Split(SplitSymbol);
                UBounds = new double[bounds.Length];

                for (int i = 0; i < bounds.Length; i++)
                {
                    UBounds[i] = Convert.ToDouble(bounds[i]);
                }

                // Unlike the other attributes, the fallback here is 0 rather than the current
                // MaxIterations value.
                MaxIterations = problem_xe.GetAttributeInt("max_iterations", 0);

                bounds = problem_xe.Element("scalings").Value.Split(SplitSymbol);
                Scalings = new double[bounds.Length];

                for (int i = 0; i < bounds.Length; i++)
                {
                    Scalings[i] = Convert.ToDouble(bounds[i]);
                }

                // The current solver's name is the fallback, so an absent attribute keeps Solver
                // unchanged.
                Solver = SolverByName(problem_xe.GetAttributeString("solver", SolverName(Solver)));

                XElement solver_settings_xe = problem_xe.Element("solver_settings");

                if (solver_settings_xe != null)
                {
                    var values_xe = solver_settings_xe.Elements("value");

                    if (values_xe != null)
                    {
                        var values_list_xe = values_xe.ToList();
                        // Values are stored as strings, and InitSolver converts them when AUL is
                        // chosen. Without a solver_settings element the previous SolverSettings
                        // remain.
                        SolverSettings = new object[values_list_xe.Count()];

                        for (int i = 0; i < System.Linq.Enumerable.Count(values_list_xe); i++)
                            SolverSettings[i] = values_list_xe[i].Value;
                    }
                }

                bounds = problem_xe.Element("starting_point").Value.Split(SplitSymbol);
                StartingPointInputs = new double[bounds.Length];

                for (int i = 0; i < bounds.Length; i++)
                {
                    StartingPointInputs[i] = Convert.ToDouble(bounds[i]);
                }

                StepVectorStopCondition = problem_xe.GetAttributeDouble("stop_condition", StepVectorStopCondition);
                UseNumericalDifferentiation = problem_xe.GetAttributeBool("use_numerical_differentiation", UseNumericalDifferentiation);
                ParetoCount = problem_xe.GetAttributeInt("pareto_points_count", ParetoCount);
                PolishSolutions = problem_xe.GetAttributeBool("polish_solutions", PolishSolutions);
            }

            /// <summary>
            /// Возвращает xml-представление данных задачи.
            /// </summary>
            /// <returns></returns>
            public XElement ToXml()
            {
                // Writes the same fields that FromXml reads, so the output can be loaded back.
                // LBounds, UBounds, Scalings and StartingPointInputs must be non-null, or this
                // throws.
                XElement problem_xe = new XElement("problem");
                XElement op_xe = new XElement("criteria");
                string[] bounds = new string[Criteria.Length];

                for (int i = 0; i < bounds.Length; i++)
                {
                    bounds[i] = Criteria[i] == CriteriaTypes.Minimize ? "min" : "max";
                }

                op_xe.Value = String.Join(SplitString, bounds);
                problem_xe.Add(op_xe);
                problem_xe.Add(new XAttribute("diff_step", DiffStep));
                problem_xe.Add(new XAttribute("inputs_count", InputsCount));

                XElement lbounds_xe = new XElement("lower_bounds");
                bounds = new string[LBounds.Length];

                for (int i = 0; i < bounds.Length; i++)
                {
                    // ToString uses the current culture, so FromXml parses the text correctly only
                    // under a culture with the same decimal separator.
                    bounds[i] = LBounds[i].ToString();
                }

                lbounds_xe.Value = String.Join(SplitString, bounds);
                problem_xe.Add(lbounds_xe);
                XElement ubounds_xe = new XElement("upper_bounds");
                bounds = new string[UBounds.Length];

                for (int i = 0; i < bounds.Length; i++)
                {
                    bounds[i] = UBounds[i].ToString();
                }

                ubounds_xe.Value = String.Join(SplitString, bounds);
                problem_xe.Add(ubounds_xe);
                problem_xe.Add(new XAttribute("max_iterations", MaxIterations));

                XElement scalings_xe = new XElement("scalings");
                bounds = new string[Scalings.Length];

                for (int i = 0; i < bounds.Length; i++)
                {
                    bounds[i] = Scalings[i].ToString();
                }

                scalings_xe.Value = String.Join(SplitString, bounds);
                problem_xe.Add(scalings_xe);
                problem_xe.Add(new XAttribute("solver", SolverName(Solver)));

                XElement stpoint_xe = new XElement("starting_point");
                bounds = new string[StartingPointInputs.Length];

                for (int i = 0; i < bounds.Length; i++)
                {
                    bounds[i] = StartingPointInputs[i].ToString();
                }

                stpoint_xe.Value = String.Join(SplitString, bounds);
                problem_xe.Add(stpoint_xe);
                problem_xe.Add(new XAttribute("stop_condition", StepVectorStopCondition));
                problem_xe.Add(new XAttribute("pareto_points_count", ParetoCount));
                problem_xe.Add(new XAttribute("use_numerical_differentiation", UseNumericalDifferentiation));
                problem_xe.Add(new XAttribute("guard_smoothness", GuardSmoothness));
                // solver_settings is written only when settings exist; each value becomes a value
                // element that FromXml reads back as a string.
                if (SolverSettings != null)
                {
                    XElement solver_settings_xe = new XElement("solver_settings");
                    foreach (object v in SolverSettings)
                        solver_settings_xe.Add(new XElement("value", Convert.ToString(v)));
                    problem_xe.Add(solver_settings_xe);
                }
                problem_xe.Add(new XAttribute("polish_solutions", PolishSolutions));

                return problem_xe;
            }
        }
        #endregion

        #region События

        /// <summary>
        /// Событие вычисления внешней модели.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="inputValues"></param>
        /// <returns></returns>
        public delegate NeedComputationResult NeedComputationEventHandler(object sender, double[] inputValues);

		/// <summary>
		/// Событие вычисления внешней модели.
		/// </summary>
        public event NeedComputationEventHandler NeedComputation;

        /// <summary>
        /// Генерация события вычисления внешней модели.
        /// </summary>
        /// <param name="inputValues"></param>
        /// <returns></returns>
        NeedComputationResult RaiseNeedComputation(double[] inputValues)
        {
            // With no subscriber the model call yields null, so the point is recorded with null
            // Outputs. With several subscribers, the result of the last one invoked is used.
            if (NeedComputation == null) 
                return null;
            return NeedComputation(this, inputValues);
        }

        /// <summary>
        /// Результат вычисления внешней модели.
        /// </summary>
        public class NeedComputationResult
        {
            public double[] Outputs;
            public double[,] Jacobian;

			public NeedComputationResult() { }

			/// <summary>
			/// Allocates outputs only, which suits runs where the solver differentiates numerically
			/// and no Jacobian is read.
			/// </summary>
			public NeedComputationResult(int criteriaCount)
			{
				this.Outputs = new double[criteriaCount];
			}

			/// <summary>
			/// Jacobian row i holds the derivatives of criterion i with respect to each input, the
			/// layout the worker hands straight to the solver.
			/// </summary>
			public NeedComputationResult(int InputsCount, int criteriaCount)
			{
				this.Outputs = new double[criteriaCount];
                this.Jacobian = new double[criteriaCount, InputsCount];
			}
        }

        /// <summary>
        /// Событие завершения оптимизации.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="result"></param>
        public delegate void FinishedEventHandler(object sender, Result result);

		/// <summary>
		/// Событие завершения внедренной оптимизации.
		/// </summary>
        public event FinishedEventHandler Finished;

        /// <summary>
        /// Генерация события завершения внедренной оптимизации.
        /// </summary>
        /// <param name="result"></param>
        void RaiseFinished(Result result)
        {
            // Raised from the worker thread, so subscribers must move any UI work to the UI thread
            // themselves.
            if (Finished == null) 
                return;
            Finished(this, result);
        }

        /// <summary>
        /// Результат внедренной оптимизации.
        /// </summary>
        public class Result
        {
            /// <summary>
            /// Код причины завершения вычислений.
            /// </summary>
            public int Code = 0;

            /// <summary>
            /// Оптимум.
            /// </summary>
            public ProtocolPoint[] OptimalPoints;

            /// <summary>
            /// Вернуть xml-представление данных.
            /// </summary>
            /// <returns></returns>
            public XElement ToXml()
            {
                XElement result_xe = new XElement("result");
                // Code is 1 after Stop, -1 when the model handler threw, -2 when the solver result
                // failed its checks and -3 when a point broke bounds or constraints; otherwise it
                // stays 0.
                result_xe.Add(new XAttribute("code", Code));

                XElement _bpoints_xe = new XElement("optimal_points");

                if (OptimalPoints != null)
				    foreach (ProtocolPoint pp in OptimalPoints)
				    {
                        // Null points, left by the protocol matching in the worker, are skipped;
                        // the remaining optimal_point elements go directly under result.
                        if (pp != null)
					        result_xe.Add(pp.ToXml());
				    }               
                _bpoints_xe.Add(_bpoints_xe);

                return result_xe;
            }
		}
        #endregion
    }

	#region Старые структуры и перечисления
	public struct ConstraintsDef
	{
		public int iID;
		public double dLower;
		public double dUpper;
	}

	[Serializable]
	public struct AMDataOut
	{
		public Int32 iAMStatus;
		public AMAnInVal[] arrAnInVals;
		public AMSentVal[] arrSentVals;
		public AMRespVal[] arrRespVals;
	}

	[Serializable]
	public struct AMAnInVal
	{
		public Int32 iID;
		public Double dVal;
	};

	[Serializable]
	public struct AMSentVal
	{
		public Int32 iID;
		public Double dVal;
	};

	[Serializable]
	public struct AMRespVal
	{
		public Int32 iID;
		public Double dVal;
	};

	public struct ArrParetoInd
	{
		public int iCntParetoOptNum;
		public int[] arrParetoPntNum;
	}

	public enum CheckOptFileResult
	{
		OK,
		CannotOpenFile,
		CorruptFile,
		StatusOptimizingContinue,
	}

	/// <summary>
	/// The three file-availability delegates share one signature: an error flag, an error code and
	/// an error text.
	/// </summary>
	public delegate void OnOptRezFileAvailableEventHandler(object sender, bool bError, nmSharedConst.nmOptimizerLibErrCodes iErrCode, string sErrUnknStr);
	public delegate void OnRvgrRezFileAvailableEventHandler(object sender, bool bError, nmSharedConst.nmOptimizerLibErrCodes iErrCode, string sErrUnknStr);
	public delegate void OnAMInFileAvailableEventHandler(object sender, bool bError, nmSharedConst.nmOptimizerLibErrCodes iErrCode, string sErrUnknStr);

	public enum OptType
	{
		otMin,
		otMax
	}

	public struct InputDef
	{
		public int iID;
		public double dLower;
		public double dUpper;
	}

	public struct ObjectiveDef
	{
		public int iID;
		public OptType type;
		public double dWeght;
	}

	public delegate void OnOptFinishedEventHandler(object sender, nmOptimizer.StopContexts context);

	#endregion	
	#region Перечисления

	public enum nmOptimizerMode
	{
		NM = 0,
		PM = 1,
	}

	#endregion
}
