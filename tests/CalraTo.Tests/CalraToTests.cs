using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalraTo;
using Xunit;
using Algs = CalraTo.SelteRexModel.Algorithms;

namespace CalraToTests
{
    public class CalraToTests
    {
        // y = x^2 + 1 on 0..6, one input, one output, one checked algorithm: what the approximator builds.
        static SelteRexModel NewModel(Algs.Algorithm alg)
        {
            var model = new SelteRexModel();
            model.Params = new List<string> { "x", "y" };
            for (var x = 0; x <= 6; x++) model.Data.Add(new double[] { x, x * x + 1 });
            var algs = new Algs();
            alg.Checked = true;
            algs.Add(alg.Name, alg);
            model.AlgorithmList.Add(algs);
            model.Version = 28;
            model.FileFormat = SelteRexModel.FileFormats.LORNETROXmlModel;
            return model;
        }

        [Fact]
        public void ModelSavedAsAmdlIsLoadedPreparedAndEvaluatesItsPoints()
        {
            string dir = Tests.Run.TempDir(), amdl = Path.Combine(dir, "sq.amdl");
            // Saved unprepared (the fitted data of a prepared one goes through the licensed Encode): the
            // points travel in the file and the loader fits them.
            Assert.NotNull(NewModel(new Algs.SplineCubic()).Save(amdl));

            // As the project model loads an approximation model: from the file, then prepared.
            var model = new SelteRexModel();
            Assert.True(model.Prepare(amdl, true));
            var alg = model.AlgorithmList[0].CheckedAlgorithmsList()[0];
            Assert.IsType<Algs.SplineCubic>(alg);
            for (var x = 0; x <= 6; x++) Assert.Equal(x * x + 1, SelteRexModel.Calculate(alg, new double[] { x }), 6);
            Assert.Equal(2.5 * 2.5 + 1, SelteRexModel.Calculate(alg, new double[] { 2.5 }), 1);
        }

        [Fact]
        public void EachAlgorithmKindInterpolatesOrFitsThePoints()
        {
            var interpolating = new Algs.Algorithm[] { new Algs.Polynomial(), new Algs.Rational(), new Algs.SplineLinear(),
                new Algs.SplineAkima(), new Algs.SplineCatmullRom(), new Algs.IDW(), new Algs.Rbf(Algs.Rbf.Modes.Linear),
                new Algs.RbfPlateSpline(), new Algs.RbfHarmonic(), new Algs.RbfQuadraticAuto() };
            foreach (var alg in interpolating)
            {
                NewModel(alg).Prepare();
                Assert.True(alg.Prepared, alg.Name);
                Assert.Equal(17, SelteRexModel.Calculate(alg, new double[] { 4 }), 2);
            }
            var fitting = new Algs.Algorithm[] { new Algs.PolynomialFit(), new Algs.RationalFit(), new Algs.SplineCubicFit(),
                new Algs.SplineHermiteFit(), new Algs.SplinePenalizedFit() };
            foreach (var alg in fitting)
            {
                NewModel(alg).Prepare();
                Assert.InRange(SelteRexModel.Calculate(alg, new double[] { 4 }), 15.5, 18.5);
            }
            // Power form of the interpolating polynomial: y = 1 + 0*x + 1*x^2.
            var poly = new Algs.Polynomial();
            NewModel(poly).Prepare();
            poly.ToPow(0, 1, out double[] c);
            Assert.Equal(new[] { 1.0, 0, 1 }, c.Take(3).Select(v => Math.Round(v, 6)));
        }

        [Fact]
        public void SerializedAlgorithmsGiveTheSameValuesAfterDeserializing()
        {
            foreach (var alg in new Algs.Algorithm[] { new Algs.SplineCubic(), new Algs.Rational(), new Algs.IDW(), new Algs.Rbf(Algs.Rbf.Modes.Linear) })
            {
                NewModel(alg).Prepare();
                var copy = (Algs.Algorithm)Activator.CreateInstance(alg.GetType());
                copy.Deserialize(alg.Serialize());
                Assert.True(copy.Prepared, alg.Name);
                Assert.Equal(SelteRexModel.Calculate(alg, new double[] { 3.3 }), SelteRexModel.Calculate(copy, new double[] { 3.3 }), 9);
            }
        }

        [Fact]
        public void TextOutputsAreMappedToIndicesAndBack()
        {
            var model = new SelteRexModel();
            var data = new List<object[]> { new object[] { 1.0, "low" }, new object[] { 2.0, "high" }, new object[] { 3.0, "low" } };
            model.SetMappingData(data);
            Assert.Equal(new[] { 0.0, 1.0, 0.0 }, model.Data.Select(r => r[1]));
            Assert.Equal("high", model.GetMappingObj(1, 1.2));
            Assert.Equal(1.0, model.GetMappingVal(1, "high"));
            var loaded = SelteRexModel.LoadMap(SaveMap(model));
            Assert.Equal(new[] { "low", "high" }, loaded[1].Names);
        }

        static System.Xml.XmlNode SaveMap(SelteRexModel model)
        {
            var doc = new System.Xml.XmlDocument();
            var root = doc.AppendChild(doc.CreateElement("Root"));
            SelteRexModel.SaveMap(root, model.MapStringOutParams);
            return root;
        }

        [Fact]
        public void ModelExeBuiltFromTheModelComputesAPoint()
        {
            string dir = Tests.Run.TempDir(), exe = Path.Combine(dir, "sq.exe");
            Assert.NotNull(NewModel(new Algs.SplineCubic()).Save(exe));
            foreach (var dll in new[] { "CalraTo.dll", "alglibnet2.dll", "CalraTo.dll.config", "libcalratoconsoleshim.so" })
                if (File.Exists(Path.Combine(Tests.Run.BinDir, dll))) File.Copy(Path.Combine(Tests.Run.BinDir, dll), Path.Combine(dir, dll));
            File.WriteAllText(Path.Combine(dir, "sq_in.dat"), "2.5 (x)\r\n");

            var (code, output) = Tests.Run.Exe(Path.Combine(dir, "sq.exe"), "", dir);

            Assert.Equal(0, code);
            var outLine = File.ReadAllLines(Path.Combine(dir, "sq_out.dat"))[0];
            Assert.Equal(7.25, double.Parse(outLine.Split(' ')[0], System.Globalization.CultureInfo.InvariantCulture), 1);
            Assert.EndsWith("(y)", outLine);
            Assert.Equal("Success.", File.ReadAllText(Path.Combine(dir, "sq_log.dat")));
        }

        // Run unattended (its input left open, never written): an assembly in none of the folders ends the run, not waits on a key.
        [Fact]
        public void ModelExeWithoutAnAssemblyExitsWithoutWaitingForInput()
        {
            string dir = Tests.Run.TempDir();
            Assert.NotNull(NewModel(new Algs.SplineCubic()).Save(Path.Combine(dir, "sq.exe")));
            var psi = new System.Diagnostics.ProcessStartInfo("mono", "sq.exe -hide") { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = dir };
            using (var p = System.Diagnostics.Process.Start(psi))
            {
                bool exited = p.WaitForExit(30000);
                if (!exited) p.Kill();
                Assert.True(exited);
            }
        }

        [Fact]
        public void LinearLeastSquaresFitReportsSuccess()
        {
            var data = new List<double[]>();
            for (var x = 0; x <= 6; x++) data.Add(new double[] { x, 2 * x + 1 });
            Assert.True(new Algs.LeastSquaresLinear().Prepare(data));
        }

        [Fact]
        public void ExplicitRationalDegreeSurvivesSaveAndLoad()
        {
            string amdl = Path.Combine(Tests.Run.TempDir(), "r.amdl");
            Assert.NotNull(NewModel(new Algs.Rational { D = 0 }).Save(amdl));

            var model = new SelteRexModel();
            Assert.True(model.Prepare(amdl, true));
            Assert.Equal(0, ((Algs.Rational)model.AlgorithmList[0].CheckedAlgorithmsList()[0]).D);
        }

        [Fact]
        public void SampleDataFilesOfAModelWithoutNamesHoldTheFirstRow()
        {
            var model = NewModel(new Algs.SplineCubic());
            model.Params.Clear();
            model.WorkDir = Tests.Run.TempDir();
            model.SaveSampleDataFiles();
            Assert.Equal("1 (Out_1)", File.ReadAllText(model.OutFilePath).Trim());
        }
    }
}
