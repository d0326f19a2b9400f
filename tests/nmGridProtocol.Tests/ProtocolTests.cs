using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using nmGridProtocol;
using nmProjInfo;
using Xunit;

public class nmGridProtocolTests
{
    static nmGridProtocolTests()
    {
        // The MUI library is found in bin/MUI/English, as the programs find it.
        AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
        {
            string path = Path.Combine(Tests.Run.BinDir, "MUI", "English", new AssemblyName(e.Name).Name + ".dll");
            return File.Exists(path) ? Assembly.LoadFrom(path) : null;
        };
    }

    static IEnumerable<Control> All(Control c)
    {
        foreach (Control child in c.Controls)
        {
            yield return child;
            foreach (Control inner in All(child)) yield return inner;
        }
    }

    [Fact]
    public void ProtocolPointsFillTheGridsAndAreExportedAsMergedText()
    {
        // One model with inputs x1, x2 and output y; a task with those parameters and the criterion f.
        var proj = new nmProjInfoCls();
        var m = new nmModelInfo { ID = proj.IdNew(), Name = "M" };
        var fin = new nmDataFileInfo { ID = proj.IdNew(), Name = "in" };
        var fout = new nmDataFileInfo { ID = proj.IdNew(), Name = "out" };
        fin.Params.Add(new nmFileParamInfo { ID = proj.IdNew(), Name = "x1", Type = nmFileParamType.In });
        fin.Params.Add(new nmFileParamInfo { ID = proj.IdNew(), Name = "x2", Type = nmFileParamType.In });
        fout.Params.Add(new nmFileParamInfo { ID = proj.IdNew(), Name = "y", Type = nmFileParamType.Out });
        m.InFiles.Add(fin);
        m.OutFiles.Add(fout);
        proj.Models.Add(m);
        var task = new nmTaskInfo { ID = proj.IdNew(), Name = "T" };
        foreach (nmFileParamInfo p in fin.Params) task.InParams.Add(new nmInTaskParamInfo { RefID = p.ID });
        foreach (nmFileParamInfo p in fout.Params) task.OutParams.Add(new nmOutTaskParamInfo { RefID = p.ID });
        task.SyntheticParams.Add(new nmSyntheticTaskParamInfo { ID = proj.IdNew(), Name = "f" });
        proj.Tasks.Add(task);
        proj.SharedSynchronizedTask = task;
        nmProjInfoCls.ActiveProject = proj;
        var points = new nmProtocolPointCln();
        for (int i = 0; i < 3; i++)
            points.Add(new nmProtocolPoint { InParams = new object[] { 1.0 + i, 2.0 * i }, OutParams = new object[] { 10.0 * i }, SyntheticParams = new object[] { 5.0 * i } });

        string txtPath = Path.Combine(Tests.Run.TempDir(), "protocol.txt");
        var form = new Form { Width = 900, Height = 500 };
        var ctl = new nmGridProtocolCtl { Dock = DockStyle.Fill };
        form.Controls.Add(ctl);
        int rows = 0;
        form.Shown += (s, e) =>
        {
            try
            {
                ctl.ProjInfoUpdate(proj, points, task);
                rows = ctl.RowCount;
                // The save dialog gets the file name and the first file type (text).
                var t = new Timer { Interval = 200 };
                t.Tick += (s2, e2) =>
                {
                    Form dlg = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f.Visible);
                    if (dlg == null) return;
                    t.Stop();
                    All(dlg).OfType<ComboBox>().First(c => c.Text == "").Text = txtPath;
                    All(dlg).OfType<Button>().First(b => b.Text.Replace("&", "") == "Save").PerformClick();
                };
                t.Start();
                ctl.DoExport();
                t.Stop();
            }
            finally { form.Close(); }
        };
        Application.Run(form);

        // A header row and a row per call; each call's inputs, outputs and criterion on one line.
        Assert.Equal(4, rows);
        string[] lines = File.ReadAllLines(txtPath);
        Assert.Equal(new[] { "No.\tx1\tx2\ty\tf", "1\t1\t0\t0\t0", "2\t2\t2\t10\t5", "3\t3\t4\t20\t10" }, lines);
    }

    [Fact]
    public void CalcNodesInfoShowsAHostThatRanOnlyOnALaterDay()
    {
        // Call 1 runs model M on hostA on the 1st, call 2 on hostB on the 2nd.
        var proj = new nmProjInfoCls();
        var m = new nmModelInfo { ID = proj.IdNew(), Name = "M" };
        proj.Models.Add(m);
        var task = new nmTaskInfo { ID = proj.IdNew(), Name = "T" };
        proj.Tasks.Add(task);
        string[] hosts = { "hostA", "hostB" };
        for (int k = 1; k <= 2; k++)
        {
            var start = new DateTime(2024, 1, k, 10, 0, 0);
            var info = new nmProtocolPoint.AditionalInfo();
            info.Models.Add(m.ID, new nmProtocolPoint.AditionalInfo.Model { ID = m.ID, ConnectionID = hosts[k - 1], Start = start, Finish = start.AddMinutes(5) });
            task.CalcProtocol.Add(new nmCalcProtocolPoint { CallIndex = k, Protocol = new nmProtocolPoint { Info = info } });
        }

        using (var dlg = new dlgCalcNodesInfo())
        {
            dlg.Init(proj, task.ID);
            DataGridView grid = All(dlg).OfType<DataGridView>().First();
            // A date column and one column per host; each day's run in its own row.
            Assert.Equal(2, grid.Rows.Count);
            Assert.Equal("00:05:00", grid.Rows[1].Cells[grid.Columns.Count - 1].Value);
        }
    }
}
