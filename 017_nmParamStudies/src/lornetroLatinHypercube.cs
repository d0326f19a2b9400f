/*
 * Builds Latin hypercube designs for a list of bounded parameters and can reorder them by
 * simulated annealing so the points spread further apart. LhGenerate reads each Parameter's Min
 * and Max and asks LatinHypercubeOSF for either a random or an interval-centred design. It can
 * then pass that design to OptimizeSF_Parallel, and finally turns the jagged array into nested
 * lists with one inner list per point. The optimisers only ever swap two values inside one column,
 * so each column keeps its starting values and with them the one-point-per-interval property. The
 * other public methods print a design, its per-column statistics and a check of that property to
 * the console.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace nmParamStudies
{
    /// <summary>
    /// Entry point that adapts Parameter lists to the array-based generator and returns each design
    /// point as a list of doubles in parameter order.
    /// </summary>
    public class lornetroLatinHypercube
    {
        /// <summary>
        /// The result has pointCount rows, and each row has one value per parameter. Only Min and
        /// Max of each Parameter are read. osf_iter_count is the annealing budget for each parallel
        /// run and only matters when bUseOSF is true.
        /// </summary>
        public static List<List<double>> LhGenerate(int pointCount, List<Parameter> paramList, bool bUseOSF, bool bUseCenteredLH, int seed = -1, int osf_iter_count = 50000)
        {
            // With no parameters or no points there is nothing to sample, so an empty list comes
            // back before any generator is built.
            if (paramList.Count == 0 || pointCount == 0)
            {
                return new List<List<double>>();
            }

            List<List<double>> result = new List<List<double>>();

            // A negative seed selects the parameterless constructor, which seeds with 42, so the
            // unoptimised design is the same on every call. The parallel optimiser seeds its own
            // generators from new GUIDs, so an optimised design differs between runs even with a
            // fixed seed.
            LatinHypercubeOSF osfContext = seed < 0 ? new LatinHypercubeOSF() : new LatinHypercubeOSF(seed);

            double[] lowerBounds = new double[paramList.Count];
            double[] upperBounds = new double[paramList.Count];
            for(int i = 0; i < paramList.Count; i++)
            {
                Parameter p = paramList[i];
                lowerBounds[i] = p.Min;
                upperBounds[i] = p.Max;
            }

            // The centred variant puts every value at the midpoint of its interval, while the
            // plain one adds a random offset inside the interval.
            double[][] latinHypercube = bUseCenteredLH ? osfContext.GenerateLHCentered(pointCount, lowerBounds, upperBounds) : osfContext.GenerateLH(pointCount, lowerBounds, upperBounds);

            if (bUseOSF)
            {
                // The returned array is a different instance from the input, one of the per-core
                // candidates, and keeps the same shape.
                latinHypercube = osfContext.OptimizeSF_Parallel(latinHypercube, pointCount, paramList.Count, lowerBounds, upperBounds, osf_iter_count);
            }

            // Copies row by row, so the outer list indexes points and the inner list follows the
            // order of paramList.
            for(int i = 0; i < latinHypercube.Length; ++i)
            {
                var point = new List<double>();
                for(int j = 0; j < latinHypercube[i].Length; ++j)
                    point.Add(latinHypercube[i][j]);
                result.Add(point);
            }

            return result;
        }

        /// <summary>
        /// Plain data holder. Only Min and Max take part in generation, and Min must differ from
        /// Max for the optimiser's normalisation to give finite values.
        /// </summary>
        public class Parameter
        {
            public bool Checked;
            public string Name;
            public string ModelName;
            public double Min;
            public double Max;
            public double Value;

            public Parameter() { }

            public Parameter(bool isChecked, string name, string modelName, double min, double max, double value) : this()
            {
                this.Checked = isChecked;
                this.Name = name;
                this.ModelName = modelName;
                this.Min = min;
                this.Max = max;
                this.Value = value;
            }
        }
    }


    /// <summary>
    /// Generates Latin hypercube designs and improves their space filling by swapping values within
    /// columns. The Random field drives only the two generators, and the annealing runs use
    /// generators they receive or create.
    /// </summary>
    public class LatinHypercubeOSF
    {
        /// <summary>
        /// Shared by GenerateLH and GenerateLHCentered, so each call moves the sequence on, and
        /// later designs depend on how many were drawn before.
        /// </summary>
        private readonly Random _random;

        /// <summary>
        /// The default seed of 42 makes designs repeatable when no seed is given.
        /// </summary>
        public LatinHypercubeOSF(int seed = 42)
        {
            _random = new Random(seed);
        }

        /// <summary>
        /// For each column, a random permutation of the interval indices 0..nExperiments-1 gives
        /// each row its own interval. A random offset within that interval is then added, so every
        /// interval holds exactly one value in every column.
        /// </summary>
        public double[][] GenerateLH(int nExperiments,
                                     double[] lowerBounds,
                                     double[] upperBounds)
        {
            int nParams = lowerBounds.Length;
            double[][] lhs = new double[nExperiments][];
            for (int i = 0; i < nExperiments; i++)
                lhs[i] = new double[nParams];

            for (int param = 0; param < nParams; param++)
            {
                // 1. Размещаем точки так, чтобы они разошлись по разным интервалам (латинское определение)
                int[] a = Enumerable.Range(0, nExperiments).OrderBy(x => _random.NextDouble()).ToArray();
                // Width of one interval. For example, bounds 0 and 8 with 4 experiments give a
                // step of 2.
                double step = (upperBounds[param] - lowerBounds[param]) / nExperiments;
                for (int i = 0; i < nExperiments; i++)
                {
                    double r = _random.NextDouble(); // r лежит в интервале [0.0, 1.0]
                    // Continuing the example, row interval a[i]=3 with r=0.25 gives 0 + 3.25*2 =
                    // 6.5, inside the interval from 6 to 8.
                    lhs[i][param] = lowerBounds[param] + (a[i] + r) * step;
                }
            }

            return lhs;
        }

        /// <summary>
        /// Same stratification as GenerateLH, but the offset is fixed, so only the permutation is
        /// random.
        /// </summary>
        public double[][] GenerateLHCentered(int nExperiments,
                                     double[] lowerBounds,
                                     double[] upperBounds)
        {
            int nParams = lowerBounds.Length;
            double[][] lhs = new double[nExperiments][];
            for (int i = 0; i < nExperiments; i++)
                lhs[i] = new double[nParams];

            for (int param = 0; param < nParams; param++)
            {
                // 1. Размещаем точки так, чтобы они разошлись по разным интервалам (латинское определение)
                int[] a = Enumerable.Range(0, nExperiments).OrderBy(x => _random.NextDouble()).ToArray();
                double step = (upperBounds[param] - lowerBounds[param]) / nExperiments;
                for (int i = 0; i < nExperiments; i++)
                {
                    // The fixed 0.5 puts the value at the interval midpoint. With bounds 0 and 8,
                    // 4 experiments and a[i]=3, the value is 7.
                    double r = 0.5;
                    lhs[i][param] = lowerBounds[param] + (a[i] + r) * step;
                }
            }

            return lhs;
        }

        /// <summary>
        /// Starts one independent annealing run per logical processor, all from the same initial
        /// design, and keeps the one with the lowest final energy. n and k must equal the row and
        /// column counts of initialLhs.
        /// </summary>
        public double[][] OptimizeSF_Parallel(double[][] initialLhs, int n, int k, double[] lowerBounds, double[] upperBounds, int osf_iter_count = 50000)
        {
            // The number of candidates equals the processor count, so total work grows with the
            // core count while each run keeps the same iteration budget.
            int cores = Environment.ProcessorCount;
            double[][][] candidateResults = new double[cores][][];
            double[] finalEnergies = new double[cores];

            // Запуск потоков
            Parallel.For(0, cores, core =>
            {
                // Создаем уникальный генератор для каждого ядра
                var rng = new Random(Guid.NewGuid().GetHashCode());

                // Каждый поток запускает свой независимый алгоритм с малым бюджетом
                var (resultMatrix, energy) = RunOptimization2(initialLhs, n, k, lowerBounds, upperBounds, rng, osf_iter_count);

                // Each task writes only its own slot of the two result arrays. The shared
                // initialLhs is cloned inside RunOptimization2 before any change.
                candidateResults[core] = resultMatrix;
                // This is the energy at the end of the run, not the lowest value the run passed
                // through.
                finalEnergies[core] = energy;
            });

            // Выбор победителя: ищем минимальную энергию
            int bestCoreIndex = 0;
            // Linear minimum search. On ties the earlier index wins, because only a strictly
            // smaller energy replaces the current best.
            double globalMinEnergy = finalEnergies[0];

            for (int i = 1; i < cores; i++)
            {
                if (finalEnergies[i] < globalMinEnergy)
                {
                    globalMinEnergy = finalEnergies[i];
                    bestCoreIndex = i;
                }
            }

            // Возвращаем лучший результат
            return candidateResults[bestCoreIndex];
        }

        /// <summary>
        /// Simulated annealing on pairwise inverse-sixth-power distance energy, computed in
        /// normalised [0,1] coordinates. Each step proposes swapping one column's values between
        /// two rows and computes the energy change from the cached squared distances, at O(n) cost
        /// instead of a full O(n²k) recomputation. Returns the reordered real-valued matrix
        /// together with its tracked energy.
        /// </summary>
        private (double[][] Matrix, double Energy) RunOptimization2(double[][] initialLhs, int n, int k, double[] low, double[] high, Random rng, int osf_iter_count = 50000)
        {
            // Row-by-row clone, so swaps never touch the caller's design, which other parallel
            // runs are reading at the same time.
            double[][] matrix = initialLhs.Select(row => (double[])row.Clone()).ToArray();
            // Dividing by each range puts all columns on the same scale, so a wide parameter does
            // not dominate the distances.
            double[][] norm = new double[n][];
            for (int i = 0; i < n; i++)
            {
                norm[i] = new double[k];
                for (int j = 0; j < k; j++)
                    norm[i][j] = (matrix[i][j] - low[j]) / (high[j] - low[j]);
            }

            // Symmetric n-by-n cache of squared normalised distances between rows. The diagonal
            // stays zero and is never read.
            var D_inv = new double[n, n];
            double currentPSI = 0;
            for (int i = 0; i < n; i++)
            {
                for (int j = i + 1; j < n; j++)
                {
                    double d2 = 0;
                    for (int p = 0; p < k; p++)
                    {
                        double diff = (norm[i][p] - norm[j][p]);
                        d2 += diff * diff;
                    }
                    D_inv[j, i] = D_inv[i, j] = d2;
                    // (d2+1e-10)^-3 is the inverse sixth power of the distance. The small constant
                    // keeps a coincident pair finite: d2=0 contributes 1e30 instead of dividing by
                    // zero.
                    currentPSI += 1.0 / Math.Pow(d2 + 1e-10, 3);
                }
            }

            // The start temperature is 10 and it is multiplied by 0.99996 per cooled step. After
            // 50000 cooled steps it falls to about 10*e^-2 ≈ 1.35.
            double T = 10.0;
            double cooling = 0.99996;

            for (int it = 0; it < osf_iter_count; it++)
            {
                int param = rng.Next(k);
                int indexA = rng.Next(n);
                int indexB = rng.Next(n);

                // The continue also skips the cooling at the loop end, so same-row draws, about 1
                // in n, use up iterations without lowering T.
                if (indexA == indexB) continue;

                double oldA = norm[indexA][param];
                double oldB = norm[indexB][param];

                double energyChange = 0;
                // Swapping a coordinate between A and B leaves their mutual distance unchanged,
                // because |oldA-oldB| stays the same. Only pairs with a third row m change.
                for (int m = 0; m < n; m++)
                {
                    if (m == indexA || m == indexB) continue;

                    double d2_oldA = D_inv[indexA, m];
                    double d2_oldB = D_inv[indexB, m];

                    energyChange -= 1.0 / Math.Pow(d2_oldA + 1e-10, 3);
                    energyChange -= 1.0 / Math.Pow(d2_oldB + 1e-10, 3);

                    // Only the swapped coordinate changes, so its old squared term is replaced
                    // with the new one. With d2_oldA=0.5, oldA=0.1, oldB=0.7 and
                    // norm[m][param]=0.2, the result is 0.5-0.01+0.25=0.74.
                    double new_d2_A = d2_oldA - Math.Pow(oldA - norm[m][param], 2) + Math.Pow(oldB - norm[m][param], 2);
                    double new_d2_B = d2_oldB - Math.Pow(oldB - norm[m][param], 2) + Math.Pow(oldA - norm[m][param], 2);

                    energyChange += 1.0 / Math.Pow(new_d2_A + 1e-10, 3);
                    energyChange += 1.0 / Math.Pow(new_d2_B + 1e-10, 3);
                }

                // Metropolis rule: improvements are always taken, and a worsening of ΔE is taken
                // with probability exp(-ΔE/T), which shrinks as T cools.
                if (energyChange < 0 || rng.NextDouble() < Math.Exp(-energyChange / T))
                {
                    // The distance cache must be updated before norm is swapped, because the
                    // formulas read the pre-swap values oldA and oldB.
                    for (int m = 0; m < n; m++)
                    {
                        if (m != indexA && m != indexB)
                        {
                            double new_d2_A = D_inv[indexA, m] - Math.Pow(oldA - norm[m][param], 2) + Math.Pow(oldB - norm[m][param], 2);
                            double new_d2_B = D_inv[indexB, m] - Math.Pow(oldB - norm[m][param], 2) + Math.Pow(oldA - norm[m][param], 2);
                            D_inv[m, indexA] = D_inv[indexA, m] = new_d2_A;
                            D_inv[m, indexB] = D_inv[indexB, m] = new_d2_B;
                        }
                    }
                    // Swapping the normalised values keeps norm aligned with the real values
                    // swapped just below.
                    norm[indexA][param] = oldB;
                    norm[indexB][param] = oldA;

                    // The real-valued swap mirrors the normalised one, so the returned matrix
                    // reflects every accepted move.
                    double tempValue = matrix[indexA][param];
                    matrix[indexA][param] = matrix[indexB][param];
                    matrix[indexB][param] = tempValue;
                    // Running total, kept consistent with the cache by adding the same delta that
                    // decided acceptance.
                    currentPSI += energyChange;
                }
                // Geometric cooling, applied only on iterations that reach this line.
                T *= cooling;
            }
            return (matrix, currentPSI);
        }

        /// <summary>
        /// Same swap-and-accept procedure as RunOptimization2, but the energy sums inverse squared
        /// distances, with a lower start temperature and slower cooling.
        /// </summary>
        private (double[][] Matrix, double Energy) RunOptimization(double[][] initialLhs, int n, int k, double[] low, double[] high, Random rng, int osf_iter_count = 50000)
        {
            double[][] matrix = initialLhs.Select(row => (double[])row.Clone()).ToArray();
            double[][] norm = new double[n][];
            for (int i = 0; i < n; i++)
            {
                norm[i] = new double[k];
                for (int j = 0; j < k; j++)
                    norm[i][j] = (matrix[i][j] - low[j]) / (high[j] - low[j]);
            }

            var D_inv = new double[n, n];
            double currentPSI = 0;
            for (int i = 0; i < n; i++)
            {
                for (int j = i + 1; j < n; j++)
                {
                    double d2 = 0;
                    for (int p = 0; p < k; p++)
                    {
                        double diff = (norm[i][p] - norm[j][p]);
                        d2 += diff * diff;
                    }
                    D_inv[j, i] = D_inv[i, j] = d2;
                    // Here each pair contributes 1/(d2+1e-10), the inverse square of the distance.
                    currentPSI += 1.0 / (d2 + 1e-10);
                }
            }

            // The start temperature is 1 and falls by 0.99998 per cooled step, to about e^-1 ≈
            // 0.37 after 50000 such steps.
            double T = 1.0;
            double cooling = 0.99998;

            for (int it = 0; it < osf_iter_count; it++)
            {
                int param = rng.Next(k);
                int indexA = rng.Next(n);
                int indexB = rng.Next(n);

                if (indexA == indexB) continue;

                double oldA = norm[indexA][param];
                double oldB = norm[indexB][param];

                double energyChange = 0;
                for (int m = 0; m < n; m++)
                {
                    if (m == indexA || m == indexB) continue;

                    double d2_oldA = D_inv[indexA, m];
                    double d2_oldB = D_inv[indexB, m];

                    energyChange -= 1.0 / (d2_oldA + 1e-10);
                    energyChange -= 1.0 / (d2_oldB + 1e-10);

                    double new_d2_A = d2_oldA - Math.Pow(oldA - norm[m][param], 2) + Math.Pow(oldB - norm[m][param], 2);
                    double new_d2_B = d2_oldB - Math.Pow(oldB - norm[m][param], 2) + Math.Pow(oldA - norm[m][param], 2);

                    energyChange += 1.0 / (new_d2_A + 1e-10);
                    energyChange += 1.0 / (new_d2_B + 1e-10);
                }

                if (energyChange < 0 || rng.NextDouble() < Math.Exp(-energyChange / T))
                {
                    for (int m = 0; m < n; m++)
                    {
                        if (m != indexA && m != indexB)
                        {
                            D_inv[m, indexA] = D_inv[indexA, m] = D_inv[indexA, m] - Math.Pow(oldA - norm[m][param], 2) + Math.Pow(oldB - norm[m][param], 2);
                            D_inv[m, indexB] = D_inv[indexB, m] = D_inv[indexB, m] - Math.Pow(oldB - norm[m][param], 2) + Math.Pow(oldA - norm[m][param], 2);
                        }
                    }
                    norm[indexA][param] = oldB;
                    norm[indexB][param] = oldA;

                    double tempValue = matrix[indexA][param];
                    matrix[indexA][param] = matrix[indexB][param];
                    matrix[indexB][param] = tempValue;
                    currentPSI += energyChange;
                }
                T *= cooling;
            }
            return (matrix, currentPSI);
        }

        /// <summary>
        /// Annealing on inverse-squared distance energy with an internally created, time-seeded
        /// Random and a fixed budget of 100000 iterations. Results therefore vary between calls.
        /// Uses the same incremental delta and cache update as RunOptimization.
        /// </summary>
        public double[][] OptimizeSF2(double[][] initialLhs, int n, int k,
                               double[] lowerBounds, double[] upperBounds)
        {
            // 1. Инициализация: копируем матрицу
            double[][] matrix = initialLhs.Select(row => (double[])row.Clone()).ToArray();

            // Нормализуем для корректного расчета расстояний [0, 1]
            double[][] norm = Normalize(matrix, n, k, lowerBounds, upperBounds);

            // 2. Предварительный расчет матрицы квадратов расстояний (N x N)
            double[,] D_sq = new double[n, n];
            // Fills both halves of the symmetric squared-distance matrix, so later lookups need no
            // ordering of the indices.
            for (int i = 0; i < n; i++)
            {
                for (int j = i + 1; j < n; j++)
                {
                    double d2 = 0;
                    for (int p = 0; p < k; p++)
                    {
                        double diff = (norm[i][p] - norm[j][p]);
                        d2 += diff * diff;
                    }
                    D_sq[j,i] = D_sq[i,j] = d2;
                }
            }

            // Initial energy Σ 1/(d²+1e-10) over all unordered row pairs.
            double currentPSI = 0;
            for (int i = 0; i < n; i++)
            {
                for (int j = i + 1; j < n; j++)
                {
                    currentPSI += 1.0 / (D_sq[i, j] + 1e-10); // Энергия = Σ(1 / d^2)
                }
            }

            // 3. Имитация отжига
            var rng = new Random();
            double T = 1.0;
            double cooling = 0.9999; // Очень медленное охлаждение
            // With cooling 0.9999, T would fall to about e^-10 ≈ 4.5e-5 after 100000 cooled steps,
            // so late moves are almost only improvements.
            int totalIterations = 100000; // Большое число итераций

            // As in the other incremental runs, a same-row draw skips the cooling step.
            for (int it = 0; it < totalIterations; it++)
            {
                int param = rng.Next(k);
                int indexA = rng.Next(n);
                int indexB = rng.Next(n);

                // Swapping a row with itself changes nothing, so these draws are skipped.
                if (indexA == indexB) continue;

                // Временно меняем значения в нормализованной матrix
                double oldA = norm[indexA][param];
                double oldB = norm[indexB][param];

                // Расчет изменения энергии ΔEnergy для двух затронутых строк
                double energyChange = 0;
                for (int m = 0; m < n; m++)
                {
                    if (m == indexA || m == indexB) continue;

                    // Расстояния m-го до A и B
                    // Старые d^2
                    double d2_oldA = D_sq[indexA, m];
                    double d2_oldB = D_sq[indexB, m];

                    // Новые d^2 (считаем только разницу по измененному параметру)
                    double diff_A = oldA - norm[m][param];
                    double diff_B = oldB - norm[m][param];
                    // The distance from A to m loses the old coordinate term and gains B's old
                    // value as its new coordinate. For B the two terms are reversed.
                    double new_d2_A = d2_oldA - diff_A * diff_A + diff_B * diff_B;
                    double new_d2_B = d2_oldB - diff_B * diff_B + diff_A * diff_A;

                    energyChange -= 1.0 / (d2_oldA + 1e-10);
                    energyChange -= 1.0 / (d2_oldB + 1e-10);

                    energyChange += 1.0 / (new_d2_A + 1e-10);
                    energyChange += 1.0 / (new_d2_B + 1e-10);
                }

                // Условие Metropolis
                if (energyChange < 0 || rng.NextDouble() < Math.Exp(-energyChange / T))
                {
                    // СОХРАНЯЕМ ИЗМЕНЕНИЯ
                    for (int m = 0; m < n; m++)
                    {
                        // Rows A and B are excluded, because their mutual distance is unchanged by
                        // the swap.
                        if (m != indexA && m != indexB)
                        {
                            double diff_A = oldA - norm[m][param];
                            double diff_B = oldB - norm[m][param];
                            // Обновляем симметричную матрицу расстояний
                            D_sq[m, indexA] = D_sq[indexA, m] = D_sq[indexA, m] - diff_A * diff_A + diff_B * diff_B;
                            D_sq[m, indexB] = D_sq[indexB, m] = D_sq[indexB, m] - diff_B * diff_B + diff_A * diff_A;
                        }
                    }
                    // Обмениваем нормализованные значения в сэмплах
                    norm[indexA][param] = oldB;
                    norm[indexB][param] = oldA;

                    // Обмениваем реальные значения в итоговой матрице
                    double tempValue = matrix[indexA][param];
                    matrix[indexA][param] = matrix[indexB][param];
                    matrix[indexB][param] = tempValue;

                    // Kept in step with the cache so later deltas stay relative to the current
                    // arrangement.
                    currentPSI += energyChange;
                }

                T *= cooling;
            }

            return matrix;
        }

        /// <summary>
        /// Annealing with a full energy recomputation on every step, using the inverse fourth power
        /// of distance, over 5000 iterations. Unlike the other runs, it returns the lowest-energy
        /// arrangement seen, not the last one.
        /// </summary>
        public double[][] OptimizeSF(double[][] initialLhs, int n, int k,
                                     double[] lowerBounds, double[] upperBounds)
        {
            // 1. КОПИРУЕМ данные для работы. Создаем "глубокую копию", чтобы 
            //    не менять исходную LHS, пока мы не найдем начало оптимизации.
            double[][] workingLhs = initialLhs
                .Select(row => (double[])row.Clone())
                .ToArray();

            // Separate deep copy, so bestLhs is not changed by later swaps in workingLhs.
            double[][] bestLhs = initialLhs
                .Select(row => (double[])row.Clone())
                .ToArray();

            // Создаем нормализованную копию для расчетов
            double[][] normLhs = Normalize(workingLhs, n, k, lowerBounds, upperBounds);

            // 2. Инициализация: считаем начальную энергию
            double currentPSI = CalculatePotentialEnergy(normLhs, n, k);
            // The start counts as the best so far, so the input is returned if no accepted move
            // ever lowers the energy.
            double bestPSI = currentPSI;

            // 3. Параметры имитации отжига
            var rng = new Random();
            double T = 1.0;            // Начальная температура
            double coolingRate = 0.9995; // Медленное охлаждение для тороидального случая
            // Cooling happens on every iteration here, so T ends near 0.9995^5000 ≈ e^-2.5 ≈
            // 0.082.
            int iterations = 5000; // Количество итераций (чем больше N, тем сложнее)

            for (int iter = 0; iter < iterations; iter++)
            {
                // Выбираем случайный параметр k и две случайные строки (точки LHS)
                int p = rng.Next(k);
                int indexA = rng.Next(n);
                int indexB = rng.Next(n);

                // Выполняем перестановку (обмен значений в одной колонке)
                double tempValue = normLhs[indexA][p];
                // The swap is applied to the normalised copy first so the energy can be measured.
                // It is undone below if rejected, and when indexA equals indexB it changes
                // nothing.
                normLhs[indexA][p] = normLhs[indexB][p];
                normLhs[indexB][p] = tempValue;

                // Full O(n²k) recomputation, which is why the iteration budget is small compared
                // with the incremental versions.
                double newPSI = CalculatePotentialEnergy(normLhs, n, k);
                double deltaPSI = newPSI - currentPSI;

                // Условие принятия Metropolis
                if (deltaPSI < 0 || rng.NextDouble() < Math.Exp(-deltaPSI / T))
                {
                    // workingLhs is swapped only on acceptance, which keeps it aligned with
                    // normLhs.
                    currentPSI = newPSI;
                    // Сохраняем перестановку и в реальных данных
                    double workingValue = workingLhs[indexA][p];
                    workingLhs[indexA][p] = workingLhs[indexB][p];
                    workingLhs[indexB][p] = workingValue;

                    // Сохраняем лучший результат
                    if (currentPSI < bestPSI)
                    {
                        bestPSI = currentPSI;
                        // Snapshot by deep copy, because workingLhs keeps changing after this
                        // point.
                        bestLhs = workingLhs
                            .Select(row => (double[])row.Clone())
                            .ToArray();
                    }
                }
                else
                {
                    // Откат, если перестановка не принята
                    normLhs[indexB][p] = normLhs[indexA][p];
                    // Together with the line above, this restores both cells. normLhs[indexB]
                    // first takes back the value now held at A, which is oldB, and then A gets
                    // tempValue, which is oldA.
                    normLhs[indexA][p] = tempValue;
                }

                // The temperature drops every iteration whether or not the move was accepted.
                T *= coolingRate;
            }

            // Returns the best snapshot and ignores the state at the end of the run.
            return bestLhs;
        }

        // Вспомогательный метод: Вычисление Потенциальной Энергии (θ)
        private double CalculatePotentialEnergy(double[][] matrix, int n, int k)
        {
            // Sum over unordered row pairs of (d²+1e-10)^-2, where d is the Euclidean distance
            // between the rows as given, with no scaling. The small constant keeps coincident rows
            // finite.
            double energy = 0;
            for (int i = 0; i < n; i++)
            {
                for (int j = i + 1; j < n; j++)
                {
                    double dSquaredSum = 0;
                    for (int p = 0; p < k; p++)
                    {
                        // Используем чистую евклидову метрику для теста
                        double diff = matrix[i][p] - matrix[j][p];
                        dSquaredSum += diff * diff;
                    }
                    // Чистая формула Σ(d^2)^(-2)
                    energy += 1.0 / Math.Pow(dSquaredSum + 1e-10, 2);
                }
            }
            return energy;
        }

        // Вспомогательный метод: Нормализация
        private double[][] Normalize(double[][] data, int n, int k,
                                     double[] low, double[] high)
        {
            // Returns new arrays and leaves data untouched. Each value becomes (x-low)/(high-low),
            // so a bound maps to 0 or 1, and equal bounds give a zero divisor.
            double[][] normalized = new double[n][];
            for (int i = 0; i < n; i++)
            {
                normalized[i] = new double[k];
                for (int p = 0; p < k; p++)
                {
                    normalized[i][p] = (data[i][p] - low[p]) / (high[p] - low[p]);
                }
            }
            return normalized;
        }

        // Вывод матрицы в консоль
        public void PrintMatrix(double[][] matrix, string[] paramNames, string title = "Latin Hypercube OSF")
        {
            // Needs at least one row, because the column count is read from matrix[0].
            Console.WriteLine($"\n{title}:");
            // The header uses the length of paramNames, while data rows use each row's own length,
            // so the two should match for aligned columns.
            Console.WriteLine($"Experiments: {matrix.Length}, Parameters: {matrix[0].Length}");
            Console.WriteLine(new string('-', 80));

            // Заголовки
            Console.Write("Experiment".PadRight(12));
            for (int p = 0; p < paramNames.Length; p++)
            {
                Console.Write($"{paramNames[p],12}");
            }
            Console.WriteLine();
            Console.WriteLine(new string('-', 80));

            // Данные
            for (int i = 0; i < Math.Min(10, matrix.Length); i++)
            {
                Console.Write($"Exp {i + 1,3}".PadRight(12));
                for (int p = 0; p < matrix[i].Length; p++)
                {
                    Console.Write($"{matrix[i][p],12:F4}");
                }
                Console.WriteLine();
            }

            if (matrix.Length > 10)
            {
                Console.WriteLine("... (showing first 10 experiments)");
            }
        }

        // Статистика матрицы
        public void PrintStatistics(double[][] matrix, string[] paramNames)
        {
            // One block per name in paramNames, so the matrix needs at least that many columns.
            Console.WriteLine("\nСтатистика по параметрам:");
            Console.WriteLine(new string('-', 80));

            for (int p = 0; p < paramNames.Length; p++)
            {
                double[] values = matrix.Select(row => row[p]).ToArray();
                Console.WriteLine($"{paramNames[p],12}:");
                Console.WriteLine($"  Min: {values.Min(),12:F4}");
                Console.WriteLine($"  Max: {values.Max(),12:F4}");
                Console.WriteLine($"  Mean: {values.Average(),12:F4}");
                // Population standard deviation: the mean of squared deviations, divided by the
                // count, with its square root taken.
                Console.WriteLine($"  StdDev: {Math.Sqrt(values.Average(v => Math.Pow(v - values.Average(), 2))),12:F4}");
                Console.WriteLine();
            }
        }

        // Проверка латинского свойства
        public void ValidateLatinHypercube(double[][] matrix,
                                          double[] lowerBounds,
                                          double[] upperBounds)
        {
            // Reads the column count from the first row, so the matrix must be non-empty.
            int nExperiments = matrix.Length;
            int nParams = matrix[0].Length;

            Console.WriteLine("\nПроверка качества латинского гиперкуба:");
            Console.WriteLine(new string('-', 80));

            for (int p = 0; p < nParams; p++)
            {
                // Проверяем диапазоны
                bool inRange = true;
                for (int i = 0; i < nExperiments; i++)
                {
                    // Both bounds are inclusive. The first value outside them marks the column as
                    // out of range.
                    if (matrix[i][p] < lowerBounds[p] || matrix[i][p] > upperBounds[p])
                    {
                        inRange = false;
                        break;
                    }
                }

                Console.WriteLine($"Параметр {p + 1}: Все значения в диапазоне - {(inRange ? "Да" : "Нет")}");

                // Проверка латинского свойства: одна точка на интервал
                double interval = (upperBounds[p] - lowerBounds[p]) / nExperiments;
                // One counter per interval. The Latin property holds when every interval has a
                // count of exactly 1.
                int[] intervalCounts = new int[nExperiments];

                for (int i = 0; i < nExperiments; i++)
                {
                    // Truncation maps a value to its interval. With bounds 0 and 8 and 4
                    // experiments, the value 6.5 gives (int)3.25 = 3.
                    int intervalIndex = (int)((matrix[i][p] - lowerBounds[p]) / interval);
                    // A value exactly on the upper bound would give index nExperiments. With the
                    // same example, 8/2 = 4 is clamped to 3, the last interval.
                    if (intervalIndex >= nExperiments) intervalIndex = nExperiments - 1;
                    intervalCounts[intervalIndex]++;
                }

                // Exactly one point per interval. Because the counts sum to nExperiments, any
                // empty interval implies another interval holds several points.
                bool latinProperty = intervalCounts.All(count => count == 1);
                Console.WriteLine($"  Латинское свойство (1 точка на интервал): {(latinProperty ? "Да" : "Нет")}");

                if (!latinProperty)
                {
                    Console.WriteLine($"  Распределение по интервалам: {string.Join(", ", intervalCounts)}");
                }
            }
        }
    }
}
