using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.IO;
using CalraTo;
using Xunit;
using Algs = CalraTo.SelteRexModel.Algorithms;

namespace SelteRexTests
{
    public class SelteRexTests
    {
        // An approximation model of y = x^2 + 1 (one input, one output, a cubic spline), saved unprepared as the
        // approximator saves its .amdl files: the points travel in the file and the program fits them on load.
        static string NewModelFile(string dir)
        {
            var model = new SelteRexModel();
            model.Params = new List<string> { "x", "y" };
            for (var x = 0; x <= 6; x++) model.Data.Add(new double[] { x, x * x + 1 });
            var algs = new Algs();
            var alg = new Algs.SplineCubic { Checked = true };
            algs.Add(alg.Name, alg);
            model.AlgorithmList.Add(algs);
            model.Version = 28;
            model.FileFormat = SelteRexModel.FileFormats.LORNETROXmlModel;
            string path = Path.Combine(dir, "sq.amdl");
            Assert.NotNull(model.Save(path));
            return path;
        }

        [Fact]
        public void RebuildingTheModelExeIsRefusedByTheLicenceWithItsMessage()
        {
            string dir = Tests.Run.TempDir(), log = Path.Combine(dir, "log.dat");
            string amdl = NewModelFile(dir);

            // Batch rebuild of the model as an executable: the model loads, and its encoding asks the licence engine.
            // The refusal is written to the model's log, and the program then ends.
            string text = "";
            bool exited;
            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(Tests.Run.BinDir, "SelteRex.exe") + "\" -m -bm:exe \"-log:" + log + "\" \"" + amdl + "\"")
            { UseShellExecute = false, WorkingDirectory = dir };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var p = Process.Start(psi))
            {
                for (int i = 0; i < 120 && !text.Contains("Model not created"); i++)
                {
                    Thread.Sleep(500);
                    try { text = File.Exists(log) ? File.ReadAllText(log) : ""; } catch (IOException) { }
                }
                exited = p.WaitForExit(30000);
                if (!exited) p.Kill();
            }

            Assert.Contains("Model not created", text);
            Assert.Contains("Cannot load the license", text);
            Assert.False(File.Exists(Path.Combine(dir, "sq.exe")));
            Assert.True(exited);
        }

        [Fact]
        public void AMissingSourceFileInBatchModeIsLoggedAndTheProgramEnds()
        {
            string dir = Tests.Run.TempDir(), log = Path.Combine(dir, "log.dat"), csv = Path.Combine(dir, "none.csv");

            var result = Tests.Run.Exe("SelteRex.exe", "-m \"-log:" + log + "\" \"" + csv + "\"", dir);

            Assert.Equal(0, result.Code);
            Assert.Contains("A file with original data or an approximation model file is expected: " + csv, File.ReadAllText(log));
        }
    }
}
