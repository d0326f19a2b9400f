using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using nmGrid;
using nmProjInfo;
using nmResult;
using nmSharedConst;
using Xunit;

namespace Tests
{
    public class nmResultTests
    {
        // Before the test method is compiled, which loads the project model and with it the MUI library.
        static nmResultTests() { Ui.Init(); }

        // A task of one model (inputs x1, x2; outputs y1, y2, both minimised; criterion f) with four
        // calls over two iterations, whose last Pareto set holds calls 2 and 4: the results view shows
        // the Pareto set and the search history of the task in its grids.
        [Fact]
        public void ParetoSetAndHistoryOfTheTaskAreShownInTheGrids()
        {
            var proj = new nmProjInfoCls();
            var m = new nmModelInfo { ID = proj.IdNew(), Name = "M" };
            var fin = new nmDataFileInfo { ID = proj.IdNew(), Name = "in" };
            var fout = new nmDataFileInfo { ID = proj.IdNew(), Name = "out" };
            fin.Params.Add(new nmFileParamInfo { ID = proj.IdNew(), Name = "x1", Type = nmFileParamType.In });
            fin.Params.Add(new nmFileParamInfo { ID = proj.IdNew(), Name = "x2", Type = nmFileParamType.In });
            fout.Params.Add(new nmFileParamInfo { ID = proj.IdNew(), Name = "y1", Type = nmFileParamType.Out });
            fout.Params.Add(new nmFileParamInfo { ID = proj.IdNew(), Name = "y2", Type = nmFileParamType.Out });
            m.InFiles.Add(fin);
            m.OutFiles.Add(fout);
            proj.Models.Add(m);
            var task = new nmTaskInfo { ID = proj.IdNew(), Name = "T" };
            foreach (nmFileParamInfo p in fin.Params) task.InParams.Add(new nmInTaskParamInfo { RefID = p.ID });
            foreach (nmFileParamInfo p in fout.Params) task.OutParams.Add(new nmOutTaskParamInfo { RefID = p.ID, Type = nmOutTaskParamType.Minimized });
            task.SyntheticParams.Add(new nmSyntheticTaskParamInfo { ID = proj.IdNew(), Name = "f" });
            for (int i = 0; i < 4; i++)
                task.CalcProtocol.Add(new nmCalcProtocolPoint
                {
                    CallIndex = i + 1,
                    IterationIndex = i / 2,
                    Protocol = new nmProtocolPoint { InParams = new object[] { 1.0 + i, 2.0 * i }, OutParams = new object[] { 10.0 - i, 1.0 + i * i }, SyntheticParams = new object[] { 5.0 * i } }
                });
            task.ParetoPoints.Add(new nmParetoPoint { IterationIndex = 0, PointIndexes = new[] { 2 } });
            task.ParetoPoints.Add(new nmParetoPoint { IterationIndex = 1, PointIndexes = new[] { 2, 4 } });
            proj.Tasks.Add(task);
            proj.SharedSynchronizedTask = task;
            proj.Tasks.Selected = 0;
            nmProjInfoCls.ActiveProject = proj;
            // The default task whose grid and graph settings a new result profile starts from.
            if (nmProjInfoCls.Default.Project.Tasks.Count == 0)
                nmProjInfoCls.Default.Project.Tasks.Add(new nmTaskInfo());

            var form = new Form { Width = 1100, Height = 700 };
            var ctl = new nmResultCtl { Dock = DockStyle.Fill };
            form.Controls.Add(ctl);
            nmGridCtl pareto = null, history = null;
            Ui.Show(form, () =>
            {
                ctl.ProjInfoUpdate(ref proj, nmNvgState.ncsModelPoint, false);
                Application.DoEvents();
                pareto = Ui.Find<nmGridCtl>(ctl, g => g.Name == "grdPareto");
                history = Ui.Find<nmGridCtl>(ctl, g => g.Name == "grdHistory");
            });

            // A header row and a row per Pareto point of the last iteration, numbered by call.
            Assert.Equal(3, pareto.RowCount);
            Assert.Equal("2", Convert.ToString(pareto.ValueFromCell(1, 0)));
            Assert.Equal("4", Convert.ToString(pareto.ValueFromCell(2, 0)));
            Assert.True(history.RowCount > 1);
            // The printed table's title ends with the size of the last iteration's Pareto set.
            Assert.EndsWith("2", pareto.GetTableString());
        }

        // With no project loaded the user switches the results view to another tab.
        [Fact]
        public void TabSwitchWithNoProjectLoaded()
        {
            var form = new Form { Width = 1100, Height = 700 };
            var ctl = new nmResultCtl { Dock = DockStyle.Fill };
            form.Controls.Add(ctl);
            Exception error = null;
            int last = -1, selected = -1;
            Ui.Show(form, () =>
            {
                TabControl tabs = Ui.Find<TabControl>(ctl, t => t.Name == "tabMain");
                last = tabs.TabCount - 1;
                try { tabs.SelectedIndex = last; }
                catch (Exception ex) { error = ex; }
                selected = tabs.SelectedIndex;
            });
            Assert.Null(error);
            Assert.Equal(last, selected);
        }
    }
}
