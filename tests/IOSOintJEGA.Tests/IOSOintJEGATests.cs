using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using nmOptimizerLib;
using Tests;
using Xunit;

namespace IOSOintJEGATests
{
    public class IOSOintJEGATests
    {
        /// <summary>The test plays the host of the evaluation driver: it writes the task, answers each in.bin
        /// with an out.bin and reads the final rez_opt.bin. Two inputs in [-1, 3], f1 = x1² + x2² and
        /// f2 = (x1 - 2)² + x2² minimized, x1 ≤ 1.5 as a constraint: the front is x2 = 0, 0 ≤ x1 ≤ 1.5.</summary>
        [Fact]
        public void MogaSolvesTheHostsTaskAndHandsBackTheFeasibleFront()
        {
            string dir = Run.TempDir();
            using (var bw = new BinaryWriter(File.Create(Path.Combine(dir, "task_opt.bin"))))
            {
                bw.Write("method.population_size=16\nmutation_type=offset_normal\n");
                bw.Write(2);
                foreach (int id in new[] { 1000, 1001 }) { bw.Write(id); bw.Write(1); bw.Write(-1.0); bw.Write(3.0); }
                bw.Write(3);
                bw.Write(5000); bw.Write((int)nmAnalysisResponseType.enMinAbs); bw.Write(1.0);
                bw.Write(5001); bw.Write((int)nmAnalysisResponseType.enMinAbs); bw.Write(1.0);
                bw.Write(5002); bw.Write((int)nmAnalysisResponseType.enMaxConstrMax); bw.Write(1.5);
                bw.Write(0);
                new OptDataIn { iInParamNum = 2, iMaxIterCount = 200, iParetoOptPntCount = 8 }.WriteToStream(bw, true, false, new AdditionalOptData());
            }

            var run = Task.Run(() => Run.Exe("IOSOintJEGA.exe", "/PATH=" + dir));
            string inFile = Path.Combine(dir, "in.bin"), outFile = Path.Combine(dir, "out.bin");
            while (!run.IsCompleted)
            {
                if (!File.Exists(inFile) || new FileInfo(inFile).Length < 24) { Thread.Sleep(5); continue; }
                double x1, x2;
                using (var br = new BinaryReader(File.OpenRead(inFile))) { br.ReadInt32(); x1 = br.ReadDouble(); br.ReadInt32(); x2 = br.ReadDouble(); }
                File.Delete(inFile);
                using (var bw = new BinaryWriter(File.Create(outFile + ".tmp")))
                {
                    bw.Write(0); bw.Write(1000); bw.Write(x1); bw.Write(1001); bw.Write(x2);
                    bw.Write(5000); bw.Write(x1 * x1 + x2 * x2); bw.Write(5001); bw.Write((x1 - 2) * (x1 - 2) + x2 * x2); bw.Write(5002); bw.Write(x1);
                }
                File.Move(outFile + ".tmp", outFile);
            }
            Assert.Equal(0, run.Result.Code);

            var rez = new OptDataOut();
            using (var br = new BinaryReader(File.OpenRead(Path.Combine(dir, "rez_opt.bin")))) rez.ReadFromStream(br, 2, 3, 0);
            CalculatedPoint[] pts = rez.arrCalculatedPoints;
            // The run ends when the front settles (within 10%, the converger's default) or at the 200 evaluations.
            Assert.InRange(pts.Length, 100, 200);
            Assert.Equal((int)(pts.Length == 200 ? nmOptimizerStatus.StopCritEndIter : nmOptimizerStatus.StopCritToznost), rez.iOptimizerStatus);
            Assert.Equal(pts.Length, rez.apiPareto.Length);
            int[] front = rez.apiPareto.Last().arrParetoPntNum;
            Assert.InRange(front.Length, 4, 8);
            bool Dominates(CalculatedPoint a, CalculatedPoint b) =>
                a.arrAnalysisResponsesVals[0] <= b.arrAnalysisResponsesVals[0] && a.arrAnalysisResponsesVals[1] <= b.arrAnalysisResponsesVals[1]
                && !a.arrAnalysisResponsesVals.Take(2).SequenceEqual(b.arrAnalysisResponsesVals.Take(2));
            foreach (CalculatedPoint p in front.Select(i => pts[i - 1]))
            {
                Assert.True(p.arrAnalysisInputsVals[0] <= 1.5);
                Assert.InRange(p.arrAnalysisInputsVals[1], -0.25, 0.25);
                Assert.DoesNotContain(pts, q => q.arrAnalysisInputsVals[0] <= 1.5 && Dominates(q, p));
            }
            Assert.True(front.Select(i => pts[i - 1].arrAnalysisInputsVals[0]).Max() - front.Select(i => pts[i - 1].arrAnalysisInputsVals[0]).Min() > 1);
            Assert.Contains("generation", File.ReadAllText(Path.Combine(dir, "MOGARun.log")));
            Assert.Contains("MOGA_1 finished", File.ReadAllText(Path.Combine(dir, "JEGAGlobal.log")));
        }

        /// <summary>A minimized response with both bounds is an objective of the driver but no constraint, so a point's
        /// constraint values hold only the constraint's value, beside its definition.</summary>
        [Fact]
        public void DriverGivesEachConstraintItsOwnValue()
        {
            string dir = Run.TempDir();
            using (var bw = new BinaryWriter(File.Create(Path.Combine(dir, "task_opt.bin"))))
            {
                bw.Write("");
                bw.Write(1); bw.Write(1000); bw.Write(1); bw.Write(-1.0); bw.Write(3.0);
                bw.Write(2);
                bw.Write(5000); bw.Write((int)nmAnalysisResponseType.enMinAbsWithConstrMinMax); bw.Write(1.0); bw.Write(0.0); bw.Write(9.0);
                bw.Write(5001); bw.Write((int)nmAnalysisResponseType.enMaxConstrMax); bw.Write(1.5);
                bw.Write(0);
                // As the host writes a new run's task (nmOptimizer.SaveOptTaskFile): the node count ends it.
                new OptDataIn { iInParamNum = 1, iCalcNodeCount = 1 }.WriteToStream(bw, false, false, new AdditionalOptData());
            }
            var driver = new SIGMAEValuationSimplifiedDriver();
            driver.Init(dir);
            string inFile = Path.Combine(dir, "in.bin"), outFile = Path.Combine(dir, "out.bin");
            Task.Run(() =>
            {
                while (!File.Exists(inFile) || new FileInfo(inFile).Length < 12) Thread.Sleep(5);
                using (var bw = new BinaryWriter(File.Create(outFile + ".tmp")))
                {
                    bw.Write(0); bw.Write(1000); bw.Write(2.0); bw.Write(5000); bw.Write(4.0); bw.Write(5001); bw.Write(1.0);
                }
                File.Move(outFile + ".tmp", outFile);
            });

            Assert.True(driver.EvaluatePoint(new List<double> { 2.0 }, out List<double> objectives, out List<double> constraints));
            Assert.Equal(new[] { 5000 }, driver.Objectives.Select(o => o.iID));
            Assert.Single(driver.Constraints);
            Assert.Equal(new[] { 4.0 }, objectives);
            Assert.Equal(new[] { 1.0 }, constraints);
        }
    }
}
