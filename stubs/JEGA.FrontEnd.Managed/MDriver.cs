// Stand-in for the driver of JEGA's managed front end (JEGA.FrontEnd.Managed.MDriver), which can't be had.
// Own code, written from the calls of 051 IOSOintJEGA: a plain multi-objective genetic algorithm. A population
// of random designs is evaluated through the caller's evaluator, then each generation makes offspring by
// crossover and mutation, drops duplicates, evaluates them, ranks parents and offspring by Pareto dominance
// (a feasible design dominates an infeasible one, and of two infeasible ones the smaller violation wins) and
// selects the next population, until the evaluation budget is spent or the front stops moving. The
// non-dominated designs of the last population are handed back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace JEGA.FrontEnd.Managed
{
    public class MDriver
    {
        static string _globalLogFile;
        static uint _randomSeed = 1;
        static MAlgorithmConfig.FatalBehavior _onFatal;

        readonly MProblemConfig _problem;

        /// <summary>Once per process: the global log, the seed of every run's random numbers, and what a fatal
        /// error does.</summary>
        public static bool InitializeJEGA(string globalLogFilename, byte defaultLevel, uint rSeed, MAlgorithmConfig.FatalBehavior onFatal)
        {
            _globalLogFile = globalLogFilename;
            _randomSeed = rSeed;
            _onFatal = onFatal;
            GlobalLog("JEGA initialized: random seed " + rSeed + ", logging level " + defaultLevel + ", on fatal error " + onFatal);
            return true;
        }

        internal static void GlobalLog(string text)
        {
            if (!string.IsNullOrEmpty(_globalLogFile))
                File.AppendAllText(_globalLogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text + Environment.NewLine);
        }

        public MDriver(MProblemConfig probConfig)
        {
            _problem = probConfig;
        }

        /// <summary>Runs the algorithm; at most numBest of the non-dominated designs come back.</summary>
        public SolutionVector ExecuteAlgorithmAndReturnNumBestSolutions(MAlgorithmConfig algConfig, uint numBest)
        {
            GlobalLog("Algorithm " + algConfig.Name + " (" + algConfig.Type + ") started");
            try
            {
                SolutionVector best = new MogaRun(_problem, algConfig, new Random((int)_randomSeed)).Execute(numBest);
                GlobalLog("Algorithm " + algConfig.Name + " finished: " + best.Count + " solutions");
                return best;
            }
            catch (Exception ex)
            {
                // FatalBehavior.ThrowException: the error goes on to the caller.
                GlobalLog("Fatal error in " + algConfig.Name + ": " + ex.Message);
                throw;
            }
        }
    }

    /// <summary>One run of the genetic algorithm. Objectives are kept as minimized (maximized ones negated).</summary>
    internal class MogaRun
    {
        static readonly string[] Crossers = { "shuffle_random", "multi_point_real", "multi_point_binary", "multi_point_parameterized_binary" };
        static readonly string[] Mutators = { "replace_uniform", "offset_normal", "offset_uniform", "offset_cauchy", "bit_random" };

        readonly MProblemConfig _p;
        readonly MAlgorithmConfig _c;
        readonly Random _rnd;
        readonly int _nv, _no, _nc;
        ulong _nextId = 1;
        int _evals;
        StreamWriter _log;

        readonly int _popSize, _maxEvals, _numGenerations, _numParents, _numOffspring, _numCrossPoints;
        readonly double _crossRate, _mutRate, _mutScale, _fitnessLimit, _shrinkage, _percentChange;

        public MogaRun(MProblemConfig problem, MAlgorithmConfig config, Random rnd)
        {
            _p = problem; _c = config; _rnd = rnd;
            _nv = problem.Variables.Count; _no = problem.Objectives.Count; _nc = problem.Constraints.Count;
            MParameterDatabase pdb = config.Parameters;
            _popSize = Math.Max(2, pdb.GetInt("method.population_size", 50));
            _maxEvals = pdb.GetInt("method.max_function_evaluations", 1000);
            _crossRate = pdb.GetDouble("method.crossover_rate", 0.8);
            _numParents = Math.Max(2, pdb.GetInt("method.jega.num_parents", 2));
            _numOffspring = Math.Max(1, pdb.GetInt("method.jega.num_offspring", 2));
            // The cut count of a multi-point crosser is the parameter named after it.
            _numCrossPoints = Math.Max(1, pdb.GetInt("method.jega." + config.Crosser, 2));
            _mutRate = pdb.GetDouble("method.mutation_rate", 0.1);
            _mutScale = pdb.GetDouble("method.jega.mutation_scale", 0.15);
            _fitnessLimit = pdb.GetDouble("method.jega.fitness_limit", 6);
            _shrinkage = pdb.GetDouble("method.jega.shrinkage_percentage", 0.9);
            _percentChange = pdb.GetDouble("method.jega.percent_change", 0.1);
            _numGenerations = Math.Max(1, pdb.GetInt("method.jega.num_generations", 10));
        }

        void CheckConfig()
        {
            if (_c.Type != MAlgorithmConfig.AlgType.moga) throw new InvalidOperationException("Unsupported algorithm type " + _c.Type);
            if (_nv == 0 || _no == 0) throw new InvalidOperationException("The problem needs at least one variable and one objective");
            foreach (var v in _p.Variables)
                if (!(v.Lower <= v.Upper)) throw new InvalidOperationException("Variable " + v.Name + ": the lower bound exceeds the upper one");
            Check("initializer", _c.Initializer, "unique_random");
            Check("crosser", _c.Crosser, Crossers);
            Check("mutator", _c.Mutator, Mutators);
            Check("selector", _c.Selector, "below_limit", "elitist");
            Check("fitness assessor", _c.FitnessAssessor, "domination_count", "layer_rank");
            Check("converger", _c.Converger, "metric_tracker");
            Check("niche pressure applicator", _c.NichePressureApplicator, "null_niching");
            Check("main loop", _c.MainLoop, "duplicate_free");
            Check("post processor", _c.PostProcessor, "null_postprocessor");
        }

        static void Check(string what, string name, params string[] known)
        {
            if (Array.IndexOf(known, name) < 0) throw new InvalidOperationException("Unknown " + what + " '" + name + "'");
        }

        void Log(string text)
        {
            if (_log != null) _log.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + text);
        }

        public SolutionVector Execute(uint numBest)
        {
            CheckConfig();
            using (_log = string.IsNullOrEmpty(_c.LoggingFilename) ? null : new StreamWriter(_c.LoggingFilename, true) { AutoFlush = true })
            {
                Log(string.Format("{0}: {1} variables, {2} objectives, {3} constraints; population {4}, budget {5} evaluations; {6}, {7}, {8}, {9}",
                    _c.Name, _nv, _no, _nc, _popSize, _maxEvals, _c.Crosser, _c.Mutator, _c.Selector, _c.FitnessAssessor));

                List<MDesign> pop = Evaluate(Initialize());
                List<double[]> metrics = new List<double[]>();
                string stop = null;
                for (int gen = 1; stop == null; gen++)
                {
                    metrics.Add(Metric(pop));
                    Log(string.Format("generation {0}: {1} evaluations, population {2}, front {3}", gen, _evals, pop.Count, NonDominated(pop).Count));
                    if (_evals >= _maxEvals) { stop = "the evaluation budget is spent"; break; }
                    if (Converged(metrics)) { stop = "the front changed less than " + _percentChange + " over " + _numGenerations + " generations"; break; }

                    List<MDesign> children = Crossover(pop);
                    children.AddRange(Mutate(pop));
                    children = RemoveDuplicates(children, pop);
                    if (children.Count == 0) { stop = "no new designs"; break; }
                    if (children.Count > _maxEvals - _evals) children.RemoveRange(_maxEvals - _evals, children.Count - (_maxEvals - _evals));
                    pop.AddRange(Evaluate(children));
                    pop = Select(pop);
                }
                Log("finished: " + stop);

                List<MDesign> front = NonDominated(pop);
                if (front.Count > numBest) front = Spread(front, (int)numBest);
                Log("best solutions: " + front.Count);
                SolutionVector best = new SolutionVector();
                foreach (MDesign des in front)
                {
                    best.Add(new MSolution(des));
                    Log("  design " + des.GetID() + ": x = (" + string.Join(", ", des.Variables) + "), f = (" + string.Join(", ", des.Objectives) + ")");
                }
                return best;
            }
        }

        MDesign NewDesign(double[] x) { return new MDesign(_nextId++, x, _no, _nc); }

        /// <summary>unique_random: uniform designs within the bounds, no two alike.</summary>
        List<MDesign> Initialize()
        {
            List<MDesign> designs = new List<MDesign>();
            int count = Math.Min(_popSize, _maxEvals);
            for (int tries = 0; designs.Count < count && tries < 100 * count; tries++)
            {
                double[] x = new double[_nv];
                for (int i = 0; i < _nv; i++) x[i] = Uniform(i);
                designs.Add(NewDesign(x));
                designs = RemoveDuplicates(designs, new List<MDesign>());
            }
            return designs;
        }

        double Uniform(int i)
        {
            var v = _p.Variables[i];
            return v.Lower + _rnd.NextDouble() * (v.Upper - v.Lower);
        }

        /// <summary>Evaluates the designs; the ill-conditioned ones are dropped.</summary>
        List<MDesign> Evaluate(List<MDesign> designs)
        {
            _evals += designs.Count;
            _c.Evaluator.Evaluate(new DesignVector(designs));
            List<MDesign> good = designs.Where(d => !d.Illconditioned).ToList();
            foreach (MDesign d in good)
                for (int k = 0; k < _no; k++)
                    if (_p.Objectives[k].Maximize) d.Objectives[k] = -d.Objectives[k];
            if (good.Count < designs.Count) Log((designs.Count - good.Count) + " designs failed to evaluate");
            return good;
        }

        // ---- Pareto dominance with constraints ----

        double Violation(MDesign d)
        {
            double v = 0;
            for (int k = 0; k < _nc; k++)
            {
                var c = _p.Constraints[k];
                double val = d.Constraints[k];
                if (val < c.Lower) v += c.Lower - val;
                else if (val > c.Upper) v += val - c.Upper;
            }
            return v;
        }

        bool Dominates(MDesign a, MDesign b)
        {
            double va = Violation(a), vb = Violation(b);
            if (va > 0 || vb > 0) return va < vb;
            bool better = false;
            for (int k = 0; k < _no; k++)
            {
                if (a.Objectives[k] > b.Objectives[k]) return false;
                if (a.Objectives[k] < b.Objectives[k]) better = true;
            }
            return better;
        }

        List<MDesign> NonDominated(List<MDesign> designs)
        {
            return designs.Where(d => !designs.Any(o => Dominates(o, d))).ToList();
        }

        /// <summary>Fitness, the lower the better: domination_count counts the designs that dominate a design,
        /// layer_rank numbers the non-dominated layers from 0.</summary>
        double[] Fitness(List<MDesign> designs)
        {
            double[] fit = new double[designs.Count];
            if (_c.FitnessAssessor == "domination_count")
            {
                for (int i = 0; i < designs.Count; i++)
                    fit[i] = designs.Count(o => Dominates(o, designs[i]));
                return fit;
            }
            List<int> left = Enumerable.Range(0, designs.Count).ToList();
            for (int layer = 0; left.Count > 0; layer++)
            {
                List<int> top = left.Where(i => !left.Any(j => Dominates(designs[j], designs[i]))).ToList();
                foreach (int i in top) fit[i] = layer;
                left = left.Except(top).ToList();
            }
            return fit;
        }

        /// <summary>below_limit keeps every design whose fitness is within the limit, but no fewer than the
        /// shrinkage share of the population size; elitist keeps the population size of the best.</summary>
        List<MDesign> Select(List<MDesign> designs)
        {
            double[] fit = Fitness(designs);
            List<int> order = Enumerable.Range(0, designs.Count).OrderBy(i => fit[i]).ToList();
            int keep;
            if (_c.Selector == "elitist")
                keep = Math.Min(_popSize, order.Count);
            else
                keep = Math.Min(order.Count, Math.Max(order.Count(i => fit[i] <= _fitnessLimit), (int)Math.Ceiling(_shrinkage * _popSize)));
            return order.Take(keep).Select(i => designs[i]).ToList();
        }

        // ---- variation ----

        MDesign Pick(List<MDesign> pop) { return pop[_rnd.Next(pop.Count)]; }

        /// <summary>The crossover rate of the population size in children, made in groups from random parents.</summary>
        List<MDesign> Crossover(List<MDesign> pop)
        {
            List<MDesign> children = new List<MDesign>();
            if (pop.Count < 2) return children;
            int count = (int)Math.Round(_crossRate * _popSize);
            while (children.Count < count)
            {
                if (_c.Crosser == "shuffle_random")
                {
                    List<MDesign> parents = pop.OrderBy(d => _rnd.Next()).Take(_numParents).ToList();
                    for (int k = 0; k < _numOffspring; k++)
                    {
                        double[] x = new double[_nv];
                        for (int i = 0; i < _nv; i++) x[i] = parents[_rnd.Next(parents.Count)].Variables[i];
                        children.Add(NewDesign(x));
                    }
                    continue;
                }
                MDesign p1 = Pick(pop), p2 = Pick(pop);
                if (_c.Crosser == "multi_point_real")
                {
                    bool[] cuts = Cuts(_nv, _numCrossPoints);
                    double[] x1 = new double[_nv], x2 = new double[_nv];
                    bool swap = false;
                    for (int i = 0; i < _nv; i++)
                    {
                        if (cuts[i]) swap = !swap;
                        x1[i] = (swap ? p2 : p1).Variables[i];
                        x2[i] = (swap ? p1 : p2).Variables[i];
                    }
                    children.Add(NewDesign(x1));
                    children.Add(NewDesign(x2));
                    continue;
                }
                // Binary crossers work on the variables coded as integers of their precision.
                bool[] b1 = Encode(p1.Variables), b2 = Encode(p2.Variables);
                bool[] cut = new bool[b1.Length];
                if (_c.Crosser == "multi_point_binary")
                    cut = Cuts(b1.Length, _numCrossPoints);
                else
                    for (int i = 0, start = 0; i < _nv; start += Bits(i), i++)
                        Array.Copy(Cuts(Bits(i), _numCrossPoints), 0, cut, start, Bits(i));
                bool s = false;
                bool[] c1 = new bool[b1.Length], c2 = new bool[b1.Length];
                for (int i = 0; i < b1.Length; i++)
                {
                    if (cut[i]) s = !s;
                    c1[i] = s ? b2[i] : b1[i];
                    c2[i] = s ? b1[i] : b2[i];
                }
                children.Add(NewDesign(Decode(c1)));
                children.Add(NewDesign(Decode(c2)));
            }
            return children;
        }

        /// <summary>Marks n distinct cut positions in 1..length-1 (fewer if the length allows no more).</summary>
        bool[] Cuts(int length, int n)
        {
            bool[] cuts = new bool[length];
            foreach (int i in Enumerable.Range(1, Math.Max(0, length - 1)).OrderBy(i => _rnd.Next()).Take(n)) cuts[i] = true;
            return cuts;
        }

        /// <summary>The mutation rate of all variables of the population: each mutation changes one variable
        /// of a copy of a random design.</summary>
        List<MDesign> Mutate(List<MDesign> pop)
        {
            List<MDesign> children = new List<MDesign>();
            if (pop.Count == 0) return children;
            int count = (int)Math.Round(_mutRate * _popSize * _nv);
            for (int m = 0; m < count; m++)
            {
                double[] x = (double[])Pick(pop).Variables.Clone();
                int i = _rnd.Next(_nv);
                var v = _p.Variables[i];
                double range = v.Upper - v.Lower;
                switch (_c.Mutator)
                {
                    case "replace_uniform": x[i] = Uniform(i); break;
                    case "offset_normal": x[i] += Normal() * _mutScale * range; break;
                    case "offset_uniform": x[i] += (2 * _rnd.NextDouble() - 1) * _mutScale * range; break;
                    case "offset_cauchy": x[i] += Math.Tan(Math.PI * (_rnd.NextDouble() - 0.5)) * _mutScale * range; break;
                    case "bit_random":
                        int start = Enumerable.Range(0, i).Sum(Bits);
                        bool[] b = Encode(x);
                        int bit = start + _rnd.Next(Bits(i));
                        b[bit] = !b[bit];
                        x = Decode(b);
                        break;
                }
                x[i] = Math.Min(v.Upper, Math.Max(v.Lower, x[i]));
                children.Add(NewDesign(x));
            }
            return children;
        }

        double Normal()
        {
            return Math.Sqrt(-2 * Math.Log(1 - _rnd.NextDouble())) * Math.Cos(2 * Math.PI * _rnd.NextDouble());
        }

        /// <summary>Bits of variable i: enough for its range at its precision, at most 52.</summary>
        int Bits(int i)
        {
            var v = _p.Variables[i];
            double steps = (v.Upper - v.Lower) * Math.Pow(10, Math.Min(v.Precision, 15));
            return Math.Max(1, Math.Min(52, (int)Math.Ceiling(Math.Log(steps + 1, 2))));
        }

        bool[] Encode(double[] x)
        {
            List<bool> bits = new List<bool>();
            for (int i = 0; i < _nv; i++)
            {
                var v = _p.Variables[i];
                int n = Bits(i);
                double max = Math.Pow(2, n) - 1;
                long code = v.Upper > v.Lower ? (long)Math.Round((x[i] - v.Lower) / (v.Upper - v.Lower) * max) : 0;
                for (int b = n - 1; b >= 0; b--) bits.Add(((code >> b) & 1) != 0);
            }
            return bits.ToArray();
        }

        double[] Decode(bool[] bits)
        {
            double[] x = new double[_nv];
            for (int i = 0, pos = 0; i < _nv; i++)
            {
                var v = _p.Variables[i];
                int n = Bits(i);
                long code = 0;
                for (int b = 0; b < n; b++, pos++) code = (code << 1) | (bits[pos] ? 1L : 0L);
                x[i] = v.Lower + code / (Math.Pow(2, n) - 1) * (v.Upper - v.Lower);
            }
            return x;
        }

        /// <summary>duplicate_free: a design equal (at the variables' precision) to another child or to a member
        /// of the population is not evaluated.</summary>
        List<MDesign> RemoveDuplicates(List<MDesign> children, List<MDesign> pop)
        {
            HashSet<string> seen = new HashSet<string>(pop.Select(Key));
            return children.Where(d => seen.Add(Key(d))).ToList();
        }

        string Key(MDesign d)
        {
            return string.Join(";", d.Variables.Select((x, i) => Math.Round(x, Math.Max(0, Math.Min(_p.Variables[i].Precision, 15))).ToString("R")));
        }

        // ---- convergence and the result ----

        /// <summary>metric_tracker: the extent and centre of the feasible front per objective.</summary>
        double[] Metric(List<MDesign> pop)
        {
            List<MDesign> front = NonDominated(pop).Where(d => Violation(d) == 0).ToList();
            if (front.Count == 0) return null;
            double[] m = new double[3 * _no];
            for (int k = 0; k < _no; k++)
            {
                m[3 * k] = front.Min(d => d.Objectives[k]);
                m[3 * k + 1] = front.Max(d => d.Objectives[k]);
                m[3 * k + 2] = front.Average(d => d.Objectives[k]);
            }
            return m;
        }

        /// <summary>Converged when, over the last num_generations generations, no metric moved by more than
        /// percent_change of the front's extent in its objective.</summary>
        bool Converged(List<double[]> metrics)
        {
            if (metrics.Count <= _numGenerations) return false;
            double[] now = metrics[metrics.Count - 1], then = metrics[metrics.Count - 1 - _numGenerations];
            if (now == null || then == null) return false;
            for (int k = 0; k < _no; k++)
            {
                double extent = Math.Max(now[3 * k + 1] - now[3 * k], 1e-12);
                for (int j = 3 * k; j < 3 * k + 3; j++)
                    if (Math.Abs(now[j] - then[j]) / extent > _percentChange) return false;
            }
            return true;
        }

        /// <summary>n designs of the front, evenly spread along its first objective (both ends included).</summary>
        static List<MDesign> Spread(List<MDesign> front, int n)
        {
            List<MDesign> sorted = front.OrderBy(d => d.Objectives[0]).ToList();
            if (n <= 1) return sorted.Take(n).ToList();
            return Enumerable.Range(0, n).Select(k => sorted[(int)Math.Round(k * (sorted.Count - 1.0) / (n - 1))]).ToList();
        }
    }
}
