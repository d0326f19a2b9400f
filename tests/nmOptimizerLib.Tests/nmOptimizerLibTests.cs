using System;
using System.IO;
using System.Linq;
using System.Threading;
using COMNtwrkHlprLibLib;
using nmOptimizerLib;
using Xunit;
using Opt = nmOptimizerLib.iosoEmbeddedOptimizer;

namespace nmOptimizerLibTests
{
    public class nmOptimizerLibTests
    {
        static Opt.Result Run(Opt.Problem problem, Func<double[], double[]> model, out Opt optimizer)
        {
            var opt = new Opt();
            Opt.Result result = null;
            var done = new ManualResetEvent(false);
            opt.NeedComputation += (s, x) => new Opt.NeedComputationResult { Outputs = model(x) };
            opt.Finished += (s, r) => { result = r; done.Set(); };
            Assert.True(opt.Start(problem));
            Assert.True(done.WaitOne(60000));
            optimizer = opt;
            return result;
        }

        [Fact]
        public void EmbeddedOptimizerFindsTheOptimumAmongItsComputedPoints()
        {
            var problem = new Opt.Problem { InputsCount = 2, LBounds = new[] { -5.0, -5 }, UBounds = new[] { 5.0, 5 },
                StartingPointInputs = new[] { 4.0, 4 }, Criteria = new[] { Opt.CriteriaTypes.Maximize }, MaxIterations = 500 };
            var result = Run(problem, x => new[] { 10 - (x[0] - 1) * (x[0] - 1) - (x[1] - 5) * (x[1] - 5) }, out var opt);

            Assert.Equal(0, result.Code);
            var best = result.OptimalPoints.Single();
            Assert.Equal(1, best.Inputs[0], 2);
            Assert.Equal(5, best.Inputs[1], 6);      // held at the upper bound
            Assert.Contains(best, opt.Protocol);
            Assert.Equal(opt.Protocol.Max(p => p.Outputs[0]), best.Outputs[0]);
        }

        // A point that the handler answers with no outputs stays in the protocol, and the run still ends with an
        // optimum among the computed points (the optimizer thread threw on it before).
        [Fact]
        public void APointAnsweredWithNoOutputsStillEndsTheRun()
        {
            var problem = new Opt.Problem { InputsCount = 1, LBounds = new[] { -5.0 }, UBounds = new[] { 5.0 },
                StartingPointInputs = new[] { 4.0 }, Criteria = new[] { Opt.CriteriaTypes.Minimize }, MaxIterations = 200 };
            int calls = 0;
            var result = Run(problem, x => ++calls == 2 ? null : new[] { (x[0] - 1) * (x[0] - 1) }, out var opt);

            Assert.Null(opt.Protocol[1].Outputs);
            Assert.Equal(0, result.Code);
            Assert.Contains(result.OptimalPoints.Single(), opt.Protocol);
        }

        // A point whose evaluation fails (the handler throws, or answers more outputs than there are criteria) stays in
        // the protocol and ends the run with an error code, instead of the solver going on with the previous values.
        [Fact]
        public void AFailedEvaluationIsKeptInTheProtocolAndEndsTheRunWithAnError()
        {
            var problem = new Opt.Problem { InputsCount = 1, LBounds = new[] { -5.0 }, UBounds = new[] { 5.0 },
                StartingPointInputs = new[] { 4.0 }, Criteria = new[] { Opt.CriteriaTypes.Minimize }, MaxIterations = 200 };
            int calls = 0;
            var result = Run(problem, x => ++calls == 2 ? throw new InvalidOperationException() : new[] { (x[0] - 1) * (x[0] - 1) }, out var opt);
            Assert.True(result.Code < 0);
            Assert.Equal(2, opt.Protocol.Count);
            Assert.Equal(2, opt.Protocol[1].CallIndex);

            result = Run(problem, x => new[] { x[0], x[0] }, out opt);
            Assert.True(result.Code < 0);
            Assert.Equal(new[] { 4.0, 4.0 }, opt.Protocol.Single().Outputs);
        }

        [Fact]
        public void NbiSolverGivesAFrontOfComputedPointsBetweenTheTwoOptima()
        {
            var problem = new Opt.Problem { InputsCount = 1, LBounds = new[] { -1.0 }, UBounds = new[] { 3.0 }, StartingPointInputs = new[] { 2.5 },
                Criteria = new[] { Opt.CriteriaTypes.Minimize, Opt.CriteriaTypes.Minimize }, Solver = Opt.Solvers.NBI, ParetoCount = 4, MaxIterations = 300 };
            var result = Run(problem, x => new[] { x[0] * x[0], (x[0] - 2) * (x[0] - 2) }, out var opt);

            Assert.Equal(0, result.Code);
            Assert.Equal(4, result.OptimalPoints.Length);
            Assert.All(result.OptimalPoints, p => { Assert.NotNull(p); Assert.InRange(p.Inputs[0], -0.01, 2.01); });
            Assert.InRange(result.OptimalPoints.Min(p => p.Inputs[0]), -0.01, 0.01);
            Assert.InRange(result.OptimalPoints.Max(p => p.Inputs[0]), 1.99, 2.01);
        }

        // An evaluation driver that finishes before any point was evaluated still writes its result file, with no points
        // and the final status, in the layout the host reads against its task.
        [Fact]
        public void DriverFinishedBeforeAnyPointWritesItsResultFile()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            using (var bw = new BinaryWriter(File.Create(Path.Combine(dir, "task_opt.bin"))))
            {
                bw.Write("");
                bw.Write(1); bw.Write(1000); bw.Write(1); bw.Write(-1.0); bw.Write(3.0);
                bw.Write(1); bw.Write(5000); bw.Write((int)nmAnalysisResponseType.enMinAbs); bw.Write(1.0);
                bw.Write(0);
                new OptDataIn { iInParamNum = 1, iCalcNodeCount = 1 }.WriteToStream(bw, false, false, new AdditionalOptData());
            }
            var driver = new SIGMAEvaluationDriver();
            driver.Init(dir);
            driver.FinishOptimization(null, nmOptimizerStatus.StopCritToznost);

            var rez = new OptDataOut();
            using (var br = new BinaryReader(File.OpenRead(Path.Combine(dir, "rez_opt.bin")))) rez.ReadFromStream(br, 1, 1, 0);
            Assert.Empty(rez.arrCalculatedPoints);
            Assert.Equal((int)nmOptimizerStatus.StopCritToznost, rez.iOptimizerStatus);
        }

        [Fact]
        public void TaskFileIsReadBackWithItsDefinitionsStartPointsAndCounters()
        {
            var task = new OptDataIn
            {
                iInParamNum = 1, arrAnalysisInputs = new[] { new AnalysisInputDef { iID = 1000, iAnalysisInputType = 1, dLower = -2, dUpper = 3 } },
                iOutParamNum = 2, arrAnalysisResponses = new[] {
                    new AnalysisResponseDef { iID = 5000, iAnalysisResponseType = (int)nmAnalysisResponseType.enMinAbsWithConstrMin, dImportance = 1, dLower = 0.5 },
                    new AnalysisResponseDef { iID = 5001, iAnalysisResponseType = (int)nmAnalysisResponseType.enMaxConstrMax, dUpper = 7 } },
                iSyntheticsNum = 0, arrSynthetics = new SyntheticDef[0],
                iMaxIterCount = 30, dAccuracy = 1e-3, iParetoOptPntCount = 5,
                iInitialPointsCount = 1, arrInitialPoints = new[] { new InitialPoint(1, new[] { 0.25 }, new[] { 1.5, 2.5 }, new double[0]) },
                iPlanPointsCount = 0, iEndedCalcCnt = 12, iEndedIter = 3,
            };
            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);
            // The definitions precede the task data, each kind with only the bounds its code uses.
            bw.Write(1); bw.Write(1000); bw.Write(1); bw.Write(-2.0); bw.Write(3.0);
            bw.Write(2); bw.Write(5000); bw.Write(5); bw.Write(1.0); bw.Write(0.5); bw.Write(5001); bw.Write(11); bw.Write(7.0);
            bw.Write(0);
            task.WriteToStream(bw, true, false, new AdditionalOptData());
            ms.Position = 0;

            var read = new OptDataIn();
            read.ReadFromStream(new BinaryReader(ms), out AdditionalOptData aod, out bool aodExists);

            Assert.True(read.CanContinue(task));
            Assert.Equal(new[] { 0.5, 0 }, read.arrAnalysisResponses.Select(r => r.dLower));
            Assert.Equal(7, read.arrAnalysisResponses[1].dUpper);
            Assert.Equal(new[] { 0.25, 1.5, 2.5 }, read.arrInitialPoints[0].arrAnalysisInputsVals.Concat(read.arrInitialPoints[0].arrAnalysisResponsesVals));
            Assert.Equal(new[] { 30, 5, 12, 3 }, new[] { read.iMaxIterCount, read.iParetoOptPntCount, read.iEndedCalcCnt, read.iEndedIter });
            Assert.True(aodExists);
        }
    }
}
