/*
 * Runs one multi-objective genetic optimisation with the JEGA library, using a
 * SIGMAEValuationSimplifiedDriver as both the source of the problem and the receiver of the
 * result. When the form loads, the work path is read from the command line and handed to the
 * driver. The driver's inputs, objectives, constraints and algorithm properties then become a JEGA
 * problem and algorithm configuration. JEGA evaluates designs through an IOSOToJEGAEvaluator
 * wrapped around that driver. The best solutions' JEGA ids are mapped back to driver design ids
 * and reported with a stop status, after which the application exits.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using nmOptimizerLib;
using System.Diagnostics;

using JEGA.FrontEnd.Managed;

using System.Threading;
using System.Globalization;

namespace IOSOintJEGA
{
    public partial class frmMain : Form
    {

        /// <summary>
        /// Work folder for the driver and both JEGA log files, set only from a /PATH= or -PATH=
        /// argument; with none, the logs are written to "\JEGAGlobal.log" and "\MOGARun.log".
        /// </summary>
        string _sWorkPath = "";
        /// <summary>
        /// Created with the form and shared by every step of the load handler: it is initialised,
        /// read for the problem definition, wrapped by the evaluator and finally told the result.
        /// </summary>
        SIGMAEValuationSimplifiedDriver _EvaluationDriver = new SIGMAEValuationSimplifiedDriver();

        public frmMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Declares one continuous real variable per independent input, named by its iID as text
        /// and bounded by dLower and dUpper, in list order.
        /// </summary>
        private void SetInputTaskParams(List<InputDef> IndependentInputVariables, MProblemConfig task, int iPrecision)
        {
            for (int k = 0; k < IndependentInputVariables.Count; k++)
            {
                InputDef id = IndependentInputVariables[k];
                string name = id.iID.ToString();
                task.AddContinuumRealVariable(name, id.dLower, id.dUpper, 15);
            }
        }

        /// <summary>
        /// Adds every objective and then every constraint to the problem, naming each by its iID as
        /// text.
        /// </summary>
        private void SetOutputTaskParams(List<ObjectiveDef> Objectives, List<ConstraintsDef> Constraints, MProblemConfig task)
        {
            for(int k = 0; k < Objectives.Count; k++)
            {
                ObjectiveDef output = Objectives[k];
                string name = output.iID.ToString();
                // Only otMax gives a maximise objective; any other type is minimised.
                if (output.type == OptType.otMax)
                    task.AddNonlinearMaximizeObjective(name);
                else
                    task.AddNonlinearMinimizeObjective(name);
            }

            for (int k = 0; k < Constraints.Count; k++)
            {
                ConstraintsDef cons = Constraints[k];
                string name = cons.iID.ToString();
                // Each constraint keeps its value between dLower and dUpper.
                task.AddNonlinearTwoSidedInequalityConstraint(name, cons.dLower, cons.dUpper);
                
            }

        }

        /// <summary>
        /// Scans all process arguments for a work path; if several match, the last one wins.
        /// </summary>
        private void InitWorkModeFromCommandLineArgs()
        {
            // The first element is the executable path, which is scanned like the others.
            string[] args = System.Environment.GetCommandLineArgs();
            for (int i = 0; i < args.Length; i++)
            {
                // The upper-cased copy only makes the match case-insensitive; the value is cut
                // from the original argument so the path keeps its case.
                String arg = args[i].ToUpper();
                if(-1 != arg.LastIndexOf("/PATH=") || -1 != arg.LastIndexOf("-PATH="))
                {
                    // Takes everything after the first '=', so "/path=C:\Work" gives "C:\Work" and
                    // a later '=' stays inside the path.
                    _sWorkPath = args[i].Substring((args[i].IndexOf('=')+1));
                }
            }
        }

        #region Handlers

        /// <summary>
        /// Performs the whole optimisation inside Load, so the form is only a host; every path,
        /// successful or not, ends in Application.Exit.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            try
            {
                //To server the issue wiht "," as decimal separator. Because .net framework default separator
                //for the doble is controlled by Regional and language settings, in case if it does not work
                //as desired for the JavaGEA. Specify explicetly the Invariant Copulture
                CultureInfo customCulture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
                customCulture.NumberFormat.NumberDecimalSeparator = ".";
                Thread.CurrentThread.CurrentCulture = customCulture;                

                // Must run before Init, which needs the work path.
                InitWorkModeFromCommandLineArgs();
                
                // The problem definition below reads the driver's variable, objective, constraint
                // and property collections, so Init comes first.
                _EvaluationDriver.Init (_sWorkPath);
                
                //--
                //-- JEGA API initialization
                //--
                MDriver.InitializeJEGA(_sWorkPath + @"\JEGAGlobal.log", MAlgorithmConfig.Debug, 10983, MAlgorithmConfig.FatalBehavior.ThrowException);

                /*****************************************************
                 * Setup the problem definition.
                 *****************************************************/

                /* Create the config that defines the problem to be solved.
                 */
                MProblemConfig task = new MProblemConfig();

                // Inputs Subtracted 
                SetInputTaskParams(_EvaluationDriver.IndependentInputVariables, task, 6);
                
                // Outputs Subtracted
                SetOutputTaskParams(_EvaluationDriver.Objectives, _EvaluationDriver.Constraints, task);                     
                
                // This one evaluator instance is kept because, after the run, it translates JEGA
                // solution ids and supplies GlobalCounter.
                IOSOToJEGAEvaluator iosoOptEvaluator = new IOSOToJEGAEvaluator(_EvaluationDriver);
                MEvaluator evalFuntor = new MEvaluator(iosoOptEvaluator);
               

                /*****************************************************
                 * Setup the algorithm to solve this problem.
                 *****************************************************/

                /* Create the algorithm configuration first and set up the evaluator.
                 */
                MAlgorithmConfig alg_config = new MAlgorithmConfig(evalFuntor);

                /* Get the parameter database and initialize some parameters.
                 */
                MParameterDatabase pdb = alg_config.GetParameterDB();


                /* Some other algorithm configuration.
                 */
                alg_config.SetAlgorithmType(MAlgorithmConfig.AlgType.moga);
                // The algorithm log goes to the same work folder as the global JEGA log.
                alg_config.SetLoggingFilename(_sWorkPath + @"\MOGARun.log");
                alg_config.SetDefaultLoggingLevel(MAlgorithmConfig.Debug);
                alg_config.SetAlgorithmName("MOGA_1");

                string sProp;

                /* Initializer Subtracted 
                */
                alg_config.SetInitializerName("unique_random");
                // Each optional property is read from AlgProperties; a key that is absent leaves
                // that JEGA parameter unset.
                if(_EvaluationDriver.AlgProperties.TryGetValue("method.population_size", out sProp))
                {
                    // A value that is not an integer throws, and the catch below reports it.
                    pdb.AddIntegralParam("method.population_size", Convert.ToInt32(sProp));
                }                

                /* Crosser Subtracted 
                */
                if (_EvaluationDriver.AlgProperties.TryGetValue("crossover_type", out sProp))
                {
                    // The crosser name is taken as given, unchecked here.
                    alg_config.SetCrosserName(sProp);
                }
                else
                {
                    // by default
                    sProp = "shuffle_random";
                    alg_config.SetCrosserName(sProp);
                }

                // At this point sProp holds the crosser name, from the property or the default,
                // and the checks that follow add the count parameter for that crosser.
                if (sProp == "multi_point_binary")
                {
                    if (_EvaluationDriver.AlgProperties.TryGetValue("method.jega.multi_point_binary", out sProp))
                    {
                        pdb.AddIntegralParam("method.jega.multi_point_binary", Convert.ToInt32(sProp));
                    }
                }
                if (sProp == "multi_point_parameterized_binary")
                {
                    if (_EvaluationDriver.AlgProperties.TryGetValue("method.jega.multi_point_parameterized_binary", out sProp))
                    {
                        pdb.AddIntegralParam("method.jega.multi_point_parameterized_binary", Convert.ToInt32(sProp));
                    }
                }
                if (sProp == "multi_point_real")
                {
                    if (_EvaluationDriver.AlgProperties.TryGetValue("method.jega.multi_point_real", out sProp))
                    {
                        pdb.AddIntegralParam("method.jega.multi_point_real", Convert.ToInt32(sProp));
                    }
                }
                if (sProp == "shuffle_random")
                {
                    // by default
                    if (_EvaluationDriver.AlgProperties.TryGetValue("method.jega.num_offspring", out sProp))
                    {
                        // Convert.ToUInt32 rejects negative text such as "-2" with an exception,
                        // which ends the run through the catch.
                        pdb.AddSizeTypeParam("method.jega.num_offspring", Convert.ToUInt32(sProp));
                    }

                    if (_EvaluationDriver.AlgProperties.TryGetValue("method.jega.num_parents", out sProp))
                    {
                        pdb.AddSizeTypeParam("method.jega.num_parents", Convert.ToUInt32(sProp));
                    }
                }

                // Parsed with the "." separator set above.
                if (_EvaluationDriver.AlgProperties.TryGetValue("method.crossover_rate", out sProp))
                {
                    pdb.AddDoubleParam("method.crossover_rate", Convert.ToDouble(sProp));
                }


                /* Mutator Subtracted 
                */
                if (_EvaluationDriver.AlgProperties.TryGetValue("mutation_type", out sProp))
                {
                    // When mutation_type is absent, replace_uniform is used.
                    alg_config.SetMutatorName(sProp);
                }
                else
                {
                    // by default
                    alg_config.SetMutatorName("replace_uniform");
                }
                // Rate and scale are independent optional doubles for whichever mutator was set.
                if (_EvaluationDriver.AlgProperties.TryGetValue("method.mutation_rate", out sProp))
                {
                    pdb.AddDoubleParam("method.mutation_rate", Convert.ToDouble(sProp));
                }
                if (_EvaluationDriver.AlgProperties.TryGetValue("method.jega.mutation_scale", out sProp))
                {
                    pdb.AddDoubleParam("method.jega.mutation_scale", Convert.ToDouble(sProp));
                }


                /* Selector Subtracted 
                */
                if (_EvaluationDriver.AlgProperties.TryGetValue("replacement_type", out sProp))
                {
                    // Without replacement_type, below_limit is the selector; its fitness limit and
                    // shrinkage percentage follow.
                    alg_config.SetSelectorName(sProp);
                }
                else
                {
                    // by default
                    alg_config.SetSelectorName("below_limit");
                }


                // Optional; parsed as a double with "." as separator.
                if (_EvaluationDriver.AlgProperties.TryGetValue("method.jega.fitness_limit", out sProp))
                {
                    pdb.AddDoubleParam("method.jega.fitness_limit", Convert.ToDouble(sProp));
                }
                if (_EvaluationDriver.AlgProperties.TryGetValue("method.jega.shrinkage_percentage", out sProp))
                {
                    pdb.AddDoubleParam("method.jega.shrinkage_percentage", Convert.ToDouble(sProp));
                }


                /* Any Additional Parameters Subtracted 
                 */
                pdb.AddIntegralParam("method.max_function_evaluations", _EvaluationDriver.MaxIteration);

                /* Fitness Assessor Subtracted 
                 */
                if (_EvaluationDriver.AlgProperties.TryGetValue("fitness_type", out sProp))
                {
                    // Without fitness_type, domination_count is used.
                    alg_config.SetFitnessAssessorName(sProp);
                }
                else
                {
                    // by default
                    alg_config.SetFitnessAssessorName("domination_count");
                }


                /* Converger and associated parameters subtracted 
                 */
                alg_config.SetConvergerName("metric_tracker");

                // Both settings belong to the metric_tracker converger set just above.
                if (_EvaluationDriver.AlgProperties.TryGetValue("method.jega.percent_change", out sProp))
                {
                    pdb.AddDoubleParam("method.jega.percent_change", Convert.ToDouble(sProp));
                }
                if (_EvaluationDriver.AlgProperties.TryGetValue("method.jega.num_generations", out sProp))
                {
                    pdb.AddIntegralParam("method.jega.num_generations", Convert.ToInt32(sProp));
                }

                /* Niche Pressure Subtracted 
                 */
                alg_config.SetNichePressureApplicatorName("null_niching");
                /* Main loop Subtracted 
                 */
                alg_config.SetMainLoopName("duplicate_free");
                /* Post Processor Subtracted 
                 */
                alg_config.SetPostProcessorName("null_postprocessor");


                /*****************************************************
                 * Solve the problem.
                 *****************************************************/

                /* Create the driver using the problem config.
                 */
                MDriver driver = new MDriver(task);
                // Runs the whole genetic algorithm and returns at most MaxParetoCount best
                // solutions; a negative count makes Convert.ToUInt32 throw before JEGA starts.
                SolutionVector BestSols = driver.ExecuteAlgorithmAndReturnNumBestSolutions(alg_config, Convert.ToUInt32(_EvaluationDriver.MaxParetoCount));
                // One slot per returned solution, filled in the order JEGA returned them.
                int[] parateFilterArray = new int[(int)BestSols.Count];

                for (int iSolutionIdx = 0; iSolutionIdx < BestSols.Count; iSolutionIdx++)
                {
                    MSolution sol = BestSols[iSolutionIdx];
                    uint IOSODesignIdx;
                    // JEGA assigns its own solution ids, so the evaluator translates each one into
                    // the driver's design index.
                    IOSODesignIdx = iosoOptEvaluator.GetIOSOIdByJegaID(sol.GetID());
                    parateFilterArray[iSolutionIdx] = (int)IOSODesignIdx;
                }

                if (parateFilterArray != null)
                {
                    List<int> listParetoFilter = new List<int>();
                    listParetoFilter.AddRange(parateFilterArray);

                    // GlobalCounter counts evaluations; reaching MaxIteration (for example 1000 of
                    // 1000) reports StopCritEndIter, while stopping earlier (for example at 640)
                    // reports StopCritToznost.
                    if (_EvaluationDriver.MaxIteration <= (long)((ulong)iosoOptEvaluator.GlobalCounter))
                    {
                        _EvaluationDriver.FinishOptimization(listParetoFilter, nmOptimizerStatus.StopCritEndIter);
                    }
                    else
                    {
                        _EvaluationDriver.FinishOptimization(listParetoFilter, nmOptimizerStatus.StopCritToznost);
                    }
                }

            }
            catch (Exception exc)
            {
                // Any failure in setup, parsing, the JEGA run or FinishOptimization lands here and
                // only shows a message; FinishOptimization is not called for a run that failed
                // earlier.
                System.Windows.Forms.MessageBox.Show(this, exc.Message, "MOGA error: ",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Closes the application after the result or the error message, so nothing remains
            // open.
            Application.Exit();
        }

        #endregion

    }
}
