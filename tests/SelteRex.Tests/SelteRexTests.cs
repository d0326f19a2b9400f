using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using CalraTo;
using Xunit;
using Algs = CalraTo.SelteRexModel.Algorithms;

namespace SelteRexTests
{
    public class SelteRexTests
    {
        // The language module lies in MUI\<language> beside the program, where Program's resolver finds it.
        static SelteRexTests()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
            {
                string path = Path.Combine(Tests.Run.BinDir, "MUI", "English", new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(path) ? Assembly.LoadFrom(path) : null;
            };
        }

        static object Member(object form, string name) => typeof(SelteRex.frmMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        static object Call(object form, string name, params object[] args) => typeof(SelteRex.frmMain).GetMethods(BindingFlags.NonPublic | BindingFlags.Instance)
            .First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(form, args);

        // The main window as the program starts it without a file (its Load handler; the window is not shown).
        static SelteRex.frmMain NewWindow()
        {
            var form = new SelteRex.frmMain(new string[0]);
            form.CreateControl();
            Call(form, "frmMain_Load", form, EventArgs.Empty);
            return form;
        }

        // y = x^2 - 3x + 2 at x = 0..8, as the csv dialog hands it over: one input, one output.
        static void LoadParabola(SelteRex.frmMain form)
        {
            var data = Enumerable.Range(0, 9).Select(x => new double[] { x, x * x - 3 * x + 2 }).ToList();
            Call(form, "LoadCsvData", data, 1, new[] { "x", "y" });
        }

        [Fact]
        public void ChoosingPolynomialInterpolationFitsTheParabolaAndShowsItsFit()
        {
            var form = NewWindow();
            LoadParabola(form);

            var ctl = (SelteRex.iosoCheckCtl)Member(form, "ctlAlgPolynomial");
            ctl.Checked = true;

            // The coefficient of determination of an exact fit, and the fitted values in the algorithm's column.
            Assert.Equal("1", ctl.InfoText);
            var grid = (DataGridView)Member(form, "dgModel");
            var col = grid.Columns["colParamOutAppr0_ctlAlgPolynomial"];
            Assert.True(col.Visible);
            foreach (DataGridViewRow row in grid.Rows)
            {
                double x = Convert.ToDouble(row.Cells["colParamIn0"].Value);
                Assert.Equal(x * x - 3 * x + 2, Convert.ToDouble(row.Cells[col.Index].Value), 6);
            }
        }

        // A parameter whose values are all -5 gets bins over -5.05 .. -4.95.
        [Fact]
        public void AHistogramOfOneRepeatedNegativeValueGetsARisingRange()
        {
            var limit = (lornetroFrequencyDiagram.Limit)typeof(SelteRex.lornetroFrequencyDiagramCtl)
                .GetMethod("CorrectLimitCopy", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new lornetroFrequencyDiagram.Limit(-5, -5) });
            Assert.Equal(-5.05, limit.Min, 10);
            Assert.Equal(-4.95, limit.Max, 10);
        }

        // The extrema search walks its grid by flat positions: a fixed input (its step count left at the default -1)
        // before a varied one with 4 steps takes one place, so position 3 is the varied input's fourth point.
        [Fact]
        public void AFixedInputBeforeAVariedOneKeepsTheExtremaGridPositions()
        {
            var inParams = new List<SelteRex.lornetroResearchExtremaCtl.Parameter>
            {
                new SelteRex.lornetroResearchExtremaCtl.Parameter("a", false, double.NaN, double.NaN, -1, 2),
                new SelteRex.lornetroResearchExtremaCtl.Parameter("b", true, 0, 4, 4, double.NaN),
            };
            var ctl = new SelteRex.lornetroResearchExtremaCtl();
            var flags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
            var shifts = (int[])typeof(SelteRex.lornetroResearchExtremaCtl).GetMethod("GetInParamShifts", flags).Invoke(ctl, new object[] { inParams, new List<int> { 0, 1 } });
            var steps = (long[])typeof(SelteRex.lornetroResearchExtremaCtl).GetMethod("GetParamCurSteps", flags).Invoke(null, new object[] { 3L, shifts });
            Assert.Equal(new long[] { 0, 3 }, steps);
        }

        [Fact]
        public void ASavedProjectReloadsWithTheRowsThatWereChecked()
        {
            string path = Path.Combine(Tests.Run.TempDir(), "parabola.apr");
            var form = NewWindow();
            LoadParabola(form);
            var grid = (DataGridView)Member(form, "dgModel");
            grid.Rows[2].Cells[1].Value = false;
            // The save ends with a message box that waits for its OK; it is answered.
            using (var ok = new System.Windows.Forms.Timer { Interval = 200 })
            {
                ok.Tick += (s, e) => { foreach (var box in Application.OpenForms.OfType<Form>().Where(f => f.Modal).ToArray()) box.Close(); };
                ok.Start();
                Assert.True((bool)Call(form, "SaveApprProject", path));
            }

            var reopened = NewWindow();
            Assert.Equal(1, Call(reopened, "LoadFromFile", path, -1));

            var rows = ((DataGridView)Member(reopened, "dgModel")).Rows.Cast<DataGridViewRow>().ToList();
            Assert.Equal(9, rows.Count);
            Assert.Equal(Enumerable.Range(0, 9).Select(i => i != 2), rows.Select(r => (bool)Call(reopened, "IsRowChecked", r)));
        }

        // File > Save project onto a project file that another program holds open: the write fails, and the user is
        // told so instead of the project being taken as saved.
        [Fact]
        public void SavingOntoAProjectFileHeldOpenSaysItWasNotSaved()
        {
            string path = Path.Combine(Tests.Run.TempDir(), "parabola.apr");
            File.WriteAllText(path, "");
            var form = NewWindow();
            LoadParabola(form);
            var text = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic).GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            var boxes = new List<string>();
            // The save dialog gets the file's name; every message box (the first asks whether to replace the file) is
            // noted and answered OK.
            var named = new HashSet<Form>();
            using (File.Open(path, FileMode.Open, FileAccess.Read, FileShare.None))
            using (var answer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                answer.Tick += (s, e) =>
                {
                    foreach (var box in Application.OpenForms.OfType<Form>().Where(f => f.Visible && f.Modal && !named.Contains(f)).ToArray())
                        if (text.DeclaringType.IsInstanceOfType(box))
                        {
                            boxes.Add((string)text.GetValue(box));
                            Controls(box).OfType<Button>().First(b => b.Text == "OK").PerformClick();
                        }
                        else
                        {
                            named.Add(box);
                            Controls(box).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                            // Pressed from the message loop, not from this tick, so that the replace question is answered meanwhile.
                            box.BeginInvoke(new Action(((Button)box.AcceptButton).PerformClick));
                        }
                };
                answer.Start();
                Call(form, "tsSaveProject_Click", form, EventArgs.Empty);
            }

            Assert.Contains(boxes, b => b.Contains("Sharing violation"));
            Assert.DoesNotContain(boxes, b => b.Contains("saved successfully"));
        }

        static IEnumerable<Control> Controls(Control parent) => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));

        // The power form of an interpolation (its function button; the dialog draws it next to the algorithm's curve) lies
        // on that curve on every chart, also when the selected chart numbers the points and the others show them by x.
        [Fact]
        public void ThePowerFormIsDrawnOnItsCurveOnEveryChart()
        {
            var form = NewWindow();
            LoadParabola(form);
            var ctl = (SelteRex.iosoCheckCtl)Member(form, "ctlAlgPolynomial");
            ctl.Checked = true;
            var union = (SelteRex.lornetroChartUnionCtl)Member(form, "chartUnion");
            union.Selected = union.ActiveCharts[0];
            ((ComboBox)Member(form, "cmbParamX")).SelectedIndex = 0; // "#", the point number

            // While the dialog is open, its Drop button (C = 0, S = 1) redraws the curves; they are read, and the dialog closed.
            string name = ((Algs.Algorithm)ctl.Tag).Name;
            var curves = new List<double[][]>();
            using (var look = new System.Windows.Forms.Timer { Interval = 200 })
            {
                look.Tick += (s, e) =>
                {
                    var dlg = Application.OpenForms.OfType<SelteRex.dlgAlgToPow>().FirstOrDefault(f => f.Visible);
                    if (dlg == null) return;
                    look.Stop();
                    Controls(dlg).OfType<Button>().First(b => b.Name == "pbDrop").PerformClick();
                    foreach (var chart in union.ActiveCharts)
                        curves.Add(new[] { name, name + " (pow)" }.Select(n => chart.Chart.Series[n].Points.Select(p => p.XValue).ToArray()).ToArray());
                    dlg.Close();
                };
                look.Start();
                Call(form, "ctlAlgs_FunctionsClick", ctl, EventArgs.Empty);
            }

            Assert.Equal(6, curves.Count);
            foreach (var curve in curves)
            {
                Assert.Equal(9, curve[0].Length);
                Assert.Equal(curve[0], curve[1]);
            }
        }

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
