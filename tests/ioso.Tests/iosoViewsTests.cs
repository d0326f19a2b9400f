using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using nmMain;
using nmProjInfo;
using nmSharedConst;
using Tests;
using Xunit;

// The views of a project's data in the main program, on a project whose task holds four calls, their Pareto set
// and a parametric study of one point (iosoRunTests.MakeProject): the navigation panel, the results with their
// graphs and the graphs' format menu, the parametric studies.
public class iosoViewsTests
{
    static iosoViewsTests() { Ui.Init(); }

    // The cells of a grid as drawn (the flex grid inside nmGridCtl), row by row.
    static string[][] Drawn(nmGrid.nmGridCtl grid)
    {
        var flex = Ui.Find<AxMSFlexGridLib.AxMSFlexGrid>(grid, c => true);
        return Enumerable.Range(0, flex.Rows).Select(r => Enumerable.Range(0, flex.Cols).Select(c => flex.get_TextMatrix(r, c)).ToArray()).ToArray();
    }

    static T Shown<T>(Control parent, string name) where T : Control
    {
        Application.DoEvents();
        return Ui.Find<T>(parent, c => c.Name == name && c.Visible);
    }

    // With a project open and nothing running, every page of the navigation panel opens: back to the project page
    // after another page, the results (Parametric studies) and the parametric protocol.
    [Fact]
    public void NavigationPanelOpensEachPageOfTheProject()
    {
        iosoRunTests.WithProject((ctl, boxes) =>
        {
            var panel = Ui.Find<nmNvgPnl.nmNvgPnlCtl>(ctl, c => true);
            ctl.nmNvgPnlButtonPress(nmNvgState.EkSimuProtocol);
            foreach (nmNvgState page in new[] { nmNvgState.Project, nmNvgState.EkOptimization_VarOne, nmNvgState.EkOptimization_VarOneProtocol, nmNvgState.EkSimuTask, nmNvgState.EkSimuProtocol })
                Assert.True(panel.isButtonEnabled(page), page.ToString());
        });
    }

    // A run in a hidden window (ioso.exe /EXPORT:) saves its settings on closing: the navigation panel stays shown
    // for the next start.
    [Fact]
    public void HiddenRunKeepsTheNavigationPanelShown()
    {
        var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\iosoViewsTests\" + Guid.NewGuid().ToString("N"));
        key.CreateSubKey("nmNvgPnlCtl1").SetValue("Visible", true);
        using (var form = new Form())
        {
            var ctl = new nmMainCtl();
            form.Controls.Add(ctl);
            ctl.RegLoadSettings(key);
            ctl.RegSaveSettings(key);
        }
        Assert.Equal("True", key.OpenSubKey("nmNvgPnlCtl1").GetValue("Visible"));
    }

    // View > Results: the Pareto set of the task's calls in its table (the calls down the top, y1 and y2 beside)
    // and in its graph (y1 over y2); the graph's format menu switches it to a histogram and its properties dialog
    // draws the plot's line dotted.
    [Fact]
    public void ResultsShowTheParetoSetInTheirTableAndGraph()
    {
        iosoRunTests.WithProject((ctl, boxes) =>
        {
            Assert.True(ctl.MainVerbEnabled(nmMainVerbs.ViewResults));
            ctl.DoMainVerb(nmMainVerbs.ViewResults);
            var results = Shown<nmResult.nmResultCtl>(ctl, "m_nmResultCtl");
            Assert.NotNull(results);
            string[][] pareto = Drawn(Ui.Find<nmGrid.nmGridCtl>(results, g => g.Name == "grdPareto"));
            Assert.Equal(new[] { "Call No.", "1", "2", "3", "4" }, pareto[0]);
            string[] y1 = pareto.Single(r => r[0] == "y1");
            Assert.Equal(new[] { 10.0, 9.0, 8.0, 7.0 }, y1.Skip(1).Select(double.Parse));

            var graph = Ui.Find<nmGraphs.nmGraphCtl>(results, g => g.Name == "graph1");
            Assert.Equal("y2", Ui.Find<ComboBox>(graph, c => c.Name == "cbXParams").Text);
            var painter = Ui.Find<nmGraphs.nmGraphPainterCtl>(graph, c => true);
            ToolStripItem Item(string name) => painter.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Name == name);

            Ui.OnNextForm(ctl.FindForm(), dlg =>
            {
                Ui.Find<ComboBox>(Ui.Find<Control>(dlg, c => c.Name == "frmXYPlotPropDlg"), c => c.Name == "cbLineType").SelectedIndex = 2; // Dotted
                Ui.Find<Button>(dlg, b => b.Name == "pbOk").PerformClick();
            });
            Item("miPreferences").PerformClick();
            object plot = typeof(nmGraphs.nmGraphPainterCtl).GetField("m_xypPlot", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(painter);
            Assert.Equal(nmLineType.Dotted, ((nmGraphs.XYPlot)plot).m_XYPlotSettings.Line.Type);

            Item("miFrequencyHistogram").PerformClick();
            Assert.Equal(GraphType.gpHistogramPlot, graph.CurDrawType);
            Assert.Empty(boxes);
        }, pareto: true);
    }

    // View > Task settings shows the optimization task (Optimize > Task), from the project page the project opens on.
    [Fact]
    public void TaskSettingsShowTheOptimizationTask()
    {
        iosoRunTests.WithProject((ctl, boxes) =>
        {
            Assert.True(ctl.MainVerbEnabled(nmMainVerbs.ViewTaskSettings));
            ctl.DoMainVerb(nmMainVerbs.ViewTaskSettings);
            Assert.NotNull(Shown<nmTaskSetting.nmTaskSettingCtl>(ctl, "m_nmTaskSettingCtl"));
        });
    }

    // View > Parametric studies shows the parametric studies' protocol: the study's point, x1 and x2 in the input
    // table, y1 and y2 in the output one.
    [Fact]
    public void ParametricStudiesShowTheStudysPoint()
    {
        iosoRunTests.WithProject((ctl, boxes) =>
        {
            Assert.True(ctl.MainVerbEnabled(nmMainVerbs.ViewParametricStudios));
            ctl.DoMainVerb(nmMainVerbs.ViewParametricStudios);
            var studies = Shown<nmParamStudies.nmParamStudiesCtl>(ctl, "m_nmParamStudiesCtl");
            Assert.NotNull(studies);
            string[][] input = Drawn(Ui.Find<nmGrid.nmGridCtl>(studies, g => g.Name == "grdInput"));
            string[][] output = Drawn(Ui.Find<nmGrid.nmGridCtl>(studies, g => g.Name == "grdOutput"));
            Assert.Equal(new[] { "No.", "x1", "x2" }, input[0].Take(3));
            Assert.Equal(new[] { 5.0, 6.0 }, input[1].Skip(1).Take(2).Select(double.Parse));
            Assert.Equal(new[] { "No.", "y1", "y2" }, output[0].Take(3));
            Assert.Equal(new[] { 3.0, 4.0 }, output[1].Skip(1).Take(2).Select(double.Parse));
        }, pareto: true);
    }

    // View > Parametric studies, then the toolbar's four-graph layout: enabled while the studies show their graphs,
    // it lays the studies' graphs out four to a page, and the project keeps the choice.
    [Fact]
    public void ParametricStudiesTakeTheFourGraphLayout()
    {
        iosoRunTests.WithProject((ctl, boxes) =>
        {
            ctl.DoMainVerb(nmMainVerbs.ViewParametricStudios);
            var studies = Shown<nmParamStudies.nmParamStudiesCtl>(ctl, "m_nmParamStudiesCtl");
            Assert.True(ctl.MainVerbEnabled(nmMainVerbs.FourWindows));
            Assert.True(ctl.DoMainVerb(nmMainVerbs.FourWindows), string.Join(" | ", boxes));
            Assert.Equal((int)nmGraphs.iosoGraphUnionCtl.Mode.Mode4, ctl.ProjInfo.ParamStudioGraphSettings.ViewMode);
            Assert.Equal(nmGraphs.iosoGraphUnionCtl.Mode.Mode4, ((nmGraphs.IiosoDataViewSupport)studies).GraphUnionMode);
        }, pareto: true);
    }
}
