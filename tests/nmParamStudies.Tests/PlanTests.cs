using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using nmParamStudies;
using nmProjInfo;
using Tests;
using Xunit;

public class PlanTests
{
    static PlanTests()
    {
        // The MUI library lies in bin/MUI/English, where the programs find it.
        AppDomain.CurrentDomain.AssemblyResolve += (o, e) =>
        {
            string path = Path.Combine(Run.BinDir, "MUI", "English", new AssemblyName(e.Name).Name + ".dll");
            return File.Exists(path) ? Assembly.LoadFrom(path) : null;
        };
    }

    /// <summary>A parameter definition as the plan grid leaves it: bounds, count and the step between.</summary>
    static PrmValueDef Def(string name, double lo, double hi, int count, bool checkedInHypercube)
    {
        return new PrmValueDef { sName = name, sModel = "Beam", oLowerBound = lo, oUpperBound = hi, oPointsCount = count,
            oStep = (hi - lo) / (count - 1), sVals = lo.ToString(), sFormat = "G", IsRandomValues = checkedInHypercube };
    }

    [Fact]
    public void PlansForTwoParametersHaveTheirCountAndStayInBounds()
    {
        // In a culture that writes 0,5, as a user's may: the values are rounded to the grid's format and keep their value.
        var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ru-RU");
        try
        {
            // As nmParamStudiesCtl.RunPointGenerator: one definition set per plan, then Generate.
            var dlg = new dlgParametricValGenerator();
            dlg.PvdValsDefArrays = new List<PrmValueDef[]> {
                new[] { Def("W", 0, 1, 3, false), Def("H", 10, 20, 5, false) },
                new[] { Def("W", 0, 1, 3, true), Def("H", 10, 20, 5, true) } };

            List<List<double>> full = dlg.Generate();
            Assert.Equal(15, full.Count);
            Assert.Equal(new[] { 0, 0.5, 1 }, full.Select(r => r[0]).Distinct().OrderBy(v => v));
            Assert.Equal(new[] { 10, 12.5, 15, 17.5, 20 }, full.Select(r => r[1]).Distinct().OrderBy(v => v));

            TabControl tabs = dlg.Controls.OfType<TabControl>().Single();
            tabs.SelectedIndex = 1;
            ((NumericUpDown)tabs.TabPages[1].Controls.Find("nudPoints", true).Single()).Value = 6;
            List<List<double>> lhs = dlg.Generate();
            Assert.Equal(6, lhs.Count);
            Assert.All(lhs, r => Assert.InRange(r[0], 0, 1));
            Assert.All(lhs, r => Assert.InRange(r[1], 10, 20));
            // Latin hypercube: each of the 6 strata of W holds one point.
            Assert.Equal(6, lhs.Select(r => (int)Math.Min(5, r[0] * 6)).Distinct().Count());
        }
        finally
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = culture;
        }
    }

    [Fact]
    public void LatinHypercubeRoundsEachParameterToItsOwnFormat()
    {
        // W is a constant shown without decimals, H is sampled and shown with three.
        PrmValueDef w = Def("W", 0, 1, 3, false), h = Def("H", 10, 20, 5, true);
        w.sFormat = "F0";
        h.sFormat = "F3";
        var dlg = new dlgParametricValGenerator();
        dlg.PvdValsDefArrays = new List<PrmValueDef[]> { new[] { Def("W", 0, 1, 3, false), Def("H", 10, 20, 5, false) }, new[] { w, h } };
        TabControl tabs = dlg.Controls.OfType<TabControl>().Single();
        tabs.SelectedIndex = 1;
        ((NumericUpDown)tabs.TabPages[1].Controls.Find("nudPoints", true).Single()).Value = 6;
        List<List<double>> lhs = dlg.Generate();
        Assert.Equal(6, lhs.Count);
        Assert.All(lhs, r => Assert.Equal(Math.Round(r[1], 3), r[1]));
        Assert.Contains(lhs, r => r[1] != Math.Round(r[1]));
    }

    [Fact]
    public void LatinHypercubeBoundKeepsItsValueWhenItsCellIsLeftUnchanged()
    {
        // H's lower bound has more decimals than its format shows.
        PrmValueDef h = Def("H", 10.123456, 20, 5, true);
        h.sFormat = "F2";
        var dlg = new dlgParametricValGenerator();
        dlg.PvdValsDefArrays = new List<PrmValueDef[]> { new[] { Def("W", 0, 1, 3, false), Def("H", 10, 20, 5, false) }, new[] { Def("W", 0, 1, 3, true), h } };
        TabControl tabs = dlg.Controls.OfType<TabControl>().Single();
        tabs.SelectedIndex = 1;
        dlg.Show();
        try
        {
            var grid = (DataGridView)tabs.TabPages[1].Controls.Find("dgLhParams", true).Single();
            // The user opens the cell for editing and leaves it to the next one as it is.
            grid.CurrentCell = grid.Rows[1].Cells[(int)lornetroLatinHypercubeCtl.ColIndexes.Min];
            grid.BeginEdit(false);
            grid.CurrentCell = grid.Rows[1].Cells[(int)lornetroLatinHypercubeCtl.ColIndexes.Max];
            Assert.Equal(10.123456, Convert.ToDouble(h.oLowerBound), 9);
        }
        finally
        {
            dlg.Close();
        }
    }

    [Fact]
    public void AnnealedLatinHypercubeIsNoWorseThanItsStart()
    {
        // Eight points of eight parameters in the unit cube, where the plan is its own normalized copy; energy Σ 1/d⁴.
        double[] lo = new double[8], hi = Enumerable.Repeat(1.0, 8).ToArray();
        Func<double[][], double> energy = m => Enumerable.Range(0, 8).Sum(i => Enumerable.Range(i + 1, 7 - i)
            .Sum(j => 1.0 / Math.Pow(Enumerable.Range(0, 8).Sum(p => (m[i][p] - m[j][p]) * (m[i][p] - m[j][p])) + 1e-10, 2)));
        for (int seed = 0; seed < 20; seed++)
        {
            var osf = new LatinHypercubeOSF(seed);
            double[][] start = osf.GenerateLHCentered(8, lo, hi);
            Assert.True(energy(osf.OptimizeSF(start, 8, 8, lo, hi)) <= energy(start) * (1 + 1e-12), "seed " + seed);
        }
    }
}
